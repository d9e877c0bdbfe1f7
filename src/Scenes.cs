/*
 * Register puts the menu and gameplay builders into Host.scenes in that order, so their list
 * positions are the scene numbers. Each builder creates GameObjects through small helpers that
 * parent each object, set its active flag and attach one component. It then fills the scripts'
 * public fields and button listeners directly. Reflection fills private serialized fields and
 * groups of fields that share a type. The menu builder also creates the cross-scene services
 * through Services, and both builders call Quests, which returns a new list each time.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// The two scenes, built in code as the editor would lay them out: scene 0 the menu, scene 1 the
/// run. Children stand in the order the scripts' GetChild calls expect; prefabs wait under an
/// inactive holder and live only when instantiated. The art is blank.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Clearing first means a second call replaces the pair instead of appending it, so index 0
        // stays the menu and 1 the run.
        Host.scenes.Clear();
        Host.scenes.Add(Menu);
        Host.scenes.Add(Gameplay);
    }

    /// <summary>
    /// SetParent with false keeps the new object's local transform as given, and the active flag is
    /// applied after parenting; a false flag, or an inactive parent such as a Prefabs holder,
    /// leaves the object inactive in the hierarchy.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component always goes on a fresh object, so two Add calls never share a GameObject.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        // Labels default to empty text, and the driver's screen command skips empty texts, so
        // unfilled labels stay out of its listing.
        Text label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent)
    {
        return Add<Image>(name, parent);
    }

    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        // Listeners are added in argument order and fire in that order: the revive panel's EndGame
        // button ends the game, hides the panel, then shows the results.
        foreach (UnityAction call in calls)
            button.onClick.AddListener(call);
        return button;
    }

    /// <summary>Sets a private [SerializeField], as the inspector does.</summary>
    static void SetSerialized(object target, string field, object value)
    {
        // GetField with Instance and NonPublic finds private instance fields declared on the
        // target's runtime type; for a misspelt name GetField returns null and SetValue then
        // throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A blank effect that removes itself once played.</summary>
    static GameObject Effect(string name, Transform prefabs)
    {
        GameObject effect = Obj(name, prefabs);
        effect.AddComponent<ParticleSystem>().lifetime = 1;
        return effect;
    }

    static T Asset<T>(string name) where T : Object, new()
    {
        // Each call makes a distinct asset even for a repeated name, so the spider skeleton in
        // ListSkeletonData and the player's noneBonus are two separate objects.
        T asset = new T();
        asset.name = name;
        return asset;
    }

    static T[] Assets<T>(string prefix, int count) where T : Object, new()
    {
        T[] assets = new T[count];
        // Names run from prefix0 to prefix(count - 1): Assets<Material>("trail", 4) gives trail0
        // to trail3.
        for (int i = 0; i < count; i++)
            assets[i] = Asset<T>(prefix + i);
        return assets;
    }

    /// <summary>The quest list, shared by the quest panel and the missions.</summary>
    static List<Quest> Quests()
    {
        // Enum.GetValues returns the TypeQuest members in ascending value order, and quest i takes
        // amounts[i], so reordering the enum or the 16-entry array changes which amount each quest
        // gets.
        TypeQuest[] types = (TypeQuest[])System.Enum.GetValues(typeof(TypeQuest));
        int[] amounts = { 5, 10, 5, 20, 20000, 3000, 300, 3, 3, 3, 3, 1, 5, 1, 1, 1 };
        List<Quest> quests = new List<Quest>();
        for (int i = 0; i < types.Length; i++)
            quests.Add(new Quest { type = types[i], amount = amounts[i], reward = 100 * (i % 5 + 1) });
        return quests;
    }

    /// <summary>The services kept across scenes; a later copy destroys itself.</summary>
    static void Services()
    {
        SoundManager sound = Add<SoundManager>("SoundManager");
        // Each public AudioSource field of SoundManager gets its own new AudioSource on the same
        // object, so a new field of that type is filled without a change here.
        foreach (FieldInfo field in typeof(SoundManager).GetFields())
        {
            if (field.FieldType == typeof(AudioSource))
                field.SetValue(sound, sound.gameObject.AddComponent<AudioSource>());
        }
        ListSkeletonData art = Add<ListSkeletonData>("ListSkeletonData");
        // The skeleton order matches the hero order in ListSkeletonData.ChangeHero, which indexes
        // skeletons, materials and portraits by the same n.
        art.skeletons = new[] { Asset<SkeletonDataAsset>("spider"), Asset<SkeletonDataAsset>("luffy"), Asset<SkeletonDataAsset>("songoku"), Asset<SkeletonDataAsset>("santa") };
        art.materials = Assets<Material>("trail", 4);
        art.portraits = Assets<Sprite>("portrait", 4);
        // 48 sprites are 12 outfit pieces for each of the 4 heroes.
        art.spriteItem = Assets<Sprite>("item", 48);
        art.bonusGoblin = Asset<SkeletonDataAsset>("goblin");
        Add<GameCenterController>("GameCenterController");
        Add<GoogleAnalyticsV4>("GoogleAnalyticsV4");
        Add<StartAppInit>("StartAppInit");
    }

    static Transform MakeCamera(bool gameplay)
    {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        // The camera starts at z = -10, and the gameplay player sits at local z 10 under it, which
        // puts the runner at world z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        // Only the gameplay camera gets MainCamera, whose Update reads Player.instance; the menu
        // builds no Player.
        if (gameplay)
            camera.AddComponent<MainCamera>();
        return camera.transform;
    }

    static void Menu()
    {
        Add<LoadingController>("LoadingController");
        // Services must run before the canvas is wired, because UIStart's Analyze_obj is looked up
        // with FindObjectOfType on the GoogleAnalyticsV4 made there.
        Services();
        Add<AppFlyer>("AppsFlyerTrackerCallbacks");
        Add<StartUp>("StartUp");
        UpdateAchievement achievement = Add<UpdateAchievement>("UpdateAchievement");
        achievement.message = Obj("Message", achievement.transform, false);
        // Each achievement pairs a TypeQuest with a threshold, such as TypeQuest.killVenom with
        // amount 10 for venom10.
        achievement.listAchievement = new List<Achivement>
        {
            new Achivement { name = "Venom hunter", id = "venom10", type = TypeQuest.killVenom, amount = 10 },
            new Achivement { name = "Climber", id = "met5000", type = TypeQuest.met, amount = 5000 },
            new Achivement { name = "Collector", id = "coin500", type = TypeQuest.collectcoin, amount = 500 },
            new Achivement { name = "Stronger", id = "upgrade1", type = TypeQuest.upgradehero, amount = 1 },
        };
        Add<VideoAds>("VideoAds");
        MakeCamera(false);
        Transform prefabs = Obj("Prefabs", null, false).transform;

        GameObject player = Obj("Hero");
        player.transform.position = new Vector3(0, 1.5f);
        player.AddComponent<Animator>();
        SkeletonAnimation heroAnimation = player.AddComponent<SkeletonAnimation>();
        heroAnimation.AnimationName = "Idle";
        ChangeSkinPlayer skin = player.AddComponent<ChangeSkinPlayer>();
        // The trail is a child of the hero so it moves with it, and UIStart gets the same object
        // as trailrender.
        skin.trail = Add<TrailRenderer>("Trail", player.transform);

        GameObject canvas = Obj("Canvas");
        UIStart ui = canvas.AddComponent<UIStart>();
        ui.player = player;
        ui.trailrender = skin.trail.gameObject;
        ui.Analyze_obj = Object.FindObjectOfType<GoogleAnalyticsV4>();
        ui.par1 = Add<ParticleSystem>("Particles1").gameObject;
        ui.par2 = Add<ParticleSystem>("Particles2").gameObject;
        ui.par3 = Add<ParticleSystem>("Particles3").gameObject;
        ui.effcoin = Effect("EffCoin", prefabs);
        // The coin effect gets a Text as well as its particles, unlike the other blank effects.
        ui.effcoin.AddComponent<Text>();

        Transform main = Obj("MainMenu", canvas.transform).transform;
        main.gameObject.AddComponent<Animator>();
        ui.txtCoin = Label("Coin", main);
        ui.txtGem = Label("Gem", main);
        Btn("StartBtn1", main, ui.StartBtn1);
        Btn("Character", main, ui.CharacterUpgrade);
        Btn("Quest", main, ui.Quest);
        Btn("Mission", main, ui.Mission);
        Btn("Challenge", main, ui.Challenge);
        Btn("Shop", main, ui.Shop);
        Btn("Setting", main, ui.Setting);
        Btn("Leaderboard", main, ui.CallGameCenter);
        Btn("Rate", main, ui.CallRating);
        // The two earn buttons are kept in ads_BTN and start hidden, so they appear only when code
        // activates them.
        ui.ads_BTN = new[] { Btn("EarnGem", main, ui.CallEarnGem).gameObject, Btn("EarnCoin", main, ui.CallEarnCoin).gameObject };
        foreach (GameObject ad in ui.ads_BTN)
            ad.SetActive(false);

        GameObject panelStart = Obj("PanelStart", canvas.transform);
        ui.PanelStart = panelStart;
        panelStart.AddComponent<Animator>();
        Boost boost = panelStart.AddComponent<Boost>();
        // Each BoostItem button calls the matching Boost method; the price strings only become the
        // text of child 4.
        BoostItem("DoubleCoin", "Double coins", "3 gems", panelStart.transform, boost.DoubleCoin);
        BoostItem("MoreLife", "One more life", "2 gems", panelStart.transform, boost.MoreLife);
        BoostItem("BoostStart", "Boost start", "500 coins", panelStart.transform, boost.BoostStart);
        BoostItem("VenomPower", "Venom power", "500 coins", panelStart.transform, boost.VenomPower);
        BoostItem("Magnet", "Magnet", "500 coins", panelStart.transform, boost.Magnet);
        BoostItem("Shield", "Shield", "500 coins", panelStart.transform, boost.Shield);
        Btn("Back", panelStart.transform, ui.Back);
        // StartBtn2 runs UIStart.StartBtn2 first and then loads scene 1, the gameplay builder.
        Btn("StartBtn2", panelStart.transform, ui.StartBtn2, () => ui.LoadScene(1));
        ui.txtCoin2 = Label("Coin", panelStart.transform);
        ui.txtGem2 = Label("Gem", panelStart.transform);

        ui.PanelCharacter = CharacterPanel(canvas.transform, prefabs, ui, heroAnimation);

        GameObject quest = Obj("PanelQuest", canvas.transform, false);
        ui.PanelQuest = quest;
        // Quests is called once for Mission and again for UpdateQuest, giving them separate lists
        // with the same quests in the same order, so an index saved as mission1 points at the same
        // quest in both.
        quest.AddComponent<Mission>().listMission = Quests();
        UpdateQuest update = quest.AddComponent<UpdateQuest>();
        update.listQuest = Quests();
        update.listObj = new List<GameObject>();
        Label("Title", quest.transform, "Quests");
        update.panelQuest = Obj("Content", quest.transform).transform;
        update.panelQuest.gameObject.AddComponent<RectTransform>();
        Btn("CloseQuest", quest.transform, ui.Quest);
        // The quest row is a prefab under the inactive holder; its children Icon, Name, Bar and
        // Claim fall at indexes 0 to 3, with Count inside Bar and Reward inside Claim.
        GameObject row = Obj("QuestRow", prefabs);
        row.AddComponent<Image>();
        ClaimQuest claim = row.AddComponent<ClaimQuest>();
        Picture("Icon", row.transform);
        Label("Name", row.transform);
        Label("Count", Picture("Bar", row.transform).transform);
        Label("Reward", Btn("Claim", row.transform, claim.Claim).transform);
        update.obj = row;

        GameObject challengePanel = Obj("PanelChallenge", canvas.transform, false);
        ui.PanelChallenge = challengePanel;
        Challenge challenge = challengePanel.AddComponent<Challenge>();
        challenge.txtChallenge = Label("Challenge", challengePanel.transform);
        challenge.txtPercent = Label("Percent", challengePanel.transform);
        challenge.txtProgress = Label("Progress", challengePanel.transform);
        challenge.txtTimeLeft = Label("TimeLeft", challengePanel.transform);
        challenge.imgProgress = Picture("Bar", challengePanel.transform);
        challenge.complete = Obj("InProgress", challengePanel.transform);
        Btn("CloseChallenge", challengePanel.transform, ui.Challenge);

        ui.PanelSetting = Obj("PanelSetting", canvas.transform, false);
        Label("Title", ui.PanelSetting.transform, "Settings");
        Btn("CloseSetting", ui.PanelSetting.transform, ui.Setting);

        ui.PanelShop = Obj("PanelShop", canvas.transform, false);
        Label("Title", ui.PanelShop.transform, "Shop");
        Btn("Addcoin", ui.PanelShop.transform, ui.Addcoin);
        Btn("CloseShop", ui.PanelShop.transform, ui.Shop);

        GameObject daily = Obj("PanelDailyBonus", canvas.transform, false);
        ui.dailyBonus = daily.AddComponent<DailyBonus>();
        // DailyBonus picks coins[(day - 1) % 7]: day 1 gives 100, day 7 gives 1000, day 8 starts
        // again at 100.
        ui.dailyBonus.coins = new[] { 100, 200, 300, 400, 500, 700, 1000 };
        Label("Title", daily.transform, "Daily bonus");
        ui.dailyBonus.txtDay = Label("Day", daily.transform);
        ui.dailyBonus.txtCoin = Label("Coin", daily.transform);
        Btn("CloseDaily", daily.transform, () => daily.SetActive(false));
        // The video button starts the bonus video and closes the daily panel in the same click.
        Btn("BonusVideo", daily.transform, ui.CallBonusVideo, () => daily.SetActive(false));

        ui.buyMore_obj = Obj("PanelBuyMore", canvas.transform, false);
        Label("Title", ui.buyMore_obj.transform, "Not enough coins or gems");
        Btn("GoShop", ui.buyMore_obj.transform, ui.Shop);
        Btn("CancelGoShop", ui.buyMore_obj.transform, ui.CancelGoShop);

        ui.rating_obj = Obj("PanelRating", canvas.transform, false);
        Label("Title", ui.rating_obj.transform, "Do you enjoy the game? Rate it!");
        Btn("canCelRating_btn", ui.rating_obj.transform, ui.canCelRating_btn);
        Btn("noRating_btn", ui.rating_obj.transform, ui.noRating_btn);

        ui.exit_obj = Obj("PanelExit", canvas.transform, false);

        // The local ads panel is built active, as are MainMenu and PanelStart; every other panel
        // on this canvas starts hidden.
        ui.localAds = Obj("PanelLocalAds", canvas.transform);
        localAds promo = ui.localAds.AddComponent<localAds>();
        Label("Title", ui.localAds.transform, "More games");
        Btn("FatHero", ui.localAds.transform, promo.FatHero);
        Btn("SheepEvo", ui.localAds.transform, promo.SheepEvo);
        Btn("TomCat", ui.localAds.transform, promo.TomCat);
        Btn("Play", ui.localAds.transform, promo.Play);

        ui.noti_panel_obj = Obj("PanelNotice", canvas.transform, false);
        ui.rs_txt = Label("Message", ui.noti_panel_obj.transform);
        Btn("ClosePanel", ui.noti_panel_obj.transform, ui.ClosePanel);

        ui.canvas2 = Obj("Effects", canvas.transform).transform;
    }

    /// <summary>A pre-run boost: child 4 shows the price until bought, child 5 once bought.</summary>
    static void BoostItem(string name, string title, string price, Transform panel, UnityAction buy)
    {
        // The button's Image is a component, not a child, so the six objects below take child
        // indexes 0 to 5 in call order; inserting one shifts Price and Bought.
        Transform item = Btn(name, panel, buy).transform;
        Picture("Icon", item);
        Label("Title", item, title);
        Picture("Frame", item);
        Picture("Shadow", item);
        Label("Price", item, price);
        Label("Bought", item, "Bought");
    }

    static GameObject CharacterPanel(Transform canvas, Transform prefabs, UIStart ui, SkeletonAnimation heroAnimation)
    {
        GameObject panel = Obj("PanelCharacter", canvas, false);
        CharacterInfo info = panel.AddComponent<CharacterInfo>();
        info.effUpgrade = Effect("EffUpgrade", prefabs);
        // CharacterInfo gets the menu hero's SkeletonAnimation rather than one of its own.
        info.animation = heroAnimation;
        info.bgitem1 = Asset<Sprite>("bgitem1");
        info.bgitem2 = Asset<Sprite>("bgitem2");
        Transform p = panel.transform;

        // Children fall in the order Title, LevelInfo, NextLevel, Upgrade, Info, Outfits, then the
        // three buttons at the end.
        Label("Title", p, "Heroes");
        Transform level = Obj("LevelInfo", p).transform;
        Transform next = Obj("NextLevel", p).transform;
        // LevelInfo and NextLevel each get Line0 to Line3, built side by side.
        for (int i = 0; i < 4; i++)
        {
            Label("Line" + i, level);
            Label("Line" + i, next);
        }
        Transform upgrade = Btn("Upgrade", p, info.Upgrade).transform;
        Picture("CoinIcon", upgrade);
        Label("Price", upgrade);
        Label("Action", upgrade);

        Transform stats = Obj("Info", p).transform;
        Picture("Portrait", stats);
        Label("Name", stats);
        Transform heroes = Obj("Heroes", stats).transform;
        for (int i = 1; i <= 4; i++)
        {
            // Copying i into id gives each lambda its own value; capturing the loop variable
            // itself would make all four buttons call ChangeHero(5), its value after the loop.
            int id = i;
            Btn("Hero" + i, heroes, () => info.ChangeHero(id));
        }
        // Each of the eight stat rows has the same five children, Label, Back, Fill, Icon and
        // Value, in that order.
        foreach (string stat in new[] { "Health", "Magnet", "Shield", "Speed", "Boost", "Venom Power", "Electro Power", "Goblin Power" })
        {
            Transform bar = Obj(stat, stats).transform;
            Label("Label", bar, stat);
            Picture("Back", bar);
            Picture("Fill", bar);
            Picture("Icon", bar);
            Label("Value", bar);
        }

        // Outfits starts hidden, and its entries sit under Scroll/List.
        Transform outfits = Obj("Outfits", p, false).transform;
        Label("Title", outfits, "Outfits");
        Transform list = Obj("List", Obj("Scroll", outfits).transform).transform;
        for (int j = 1; j <= 2; j++)
        {
            int id = j;
            Transform entry = Obj("Outfit" + j, list).transform;
            Label("Title", entry, "Outfit " + j);
            Transform items = Obj("Items", entry).transform;
            // Six item slots per outfit make 12 over the two outfits.
            for (int i = 0; i < 6; i++)
            {
                Transform item = Obj("Item" + i, items).transform;
                Picture("Back", item);
                Picture("Piece", item);
            }
            Label("Info", entry);
            // ChangeSkin receives id + 1, so outfit 1 passes 2 and outfit 2 passes 3, while Try,
            // BuySet and Equip receive id itself.
            Btn("ChangeSkin" + j, entry, () => info.ChangeSkin(id + 1));
            Btn("Try" + j, entry, () => info.Try(id));
            Transform buy = Btn("BuySet" + j, entry, () => info.BuySet(id)).transform;
            Picture("Gem", buy);
            Label("Title", buy, "Buy set");
            Label("Price", buy);
            Label("Label", Btn("Equip" + j, entry, () => info.Equip(id)).transform);
        }
        Btn("CloseCharacter", p, ui.CharacterUpgrade);
        Btn("Power", p, info.Power);
        Btn("Outfit", p, info.Outfit);
        return panel;
    }

    static void Gameplay()
    {
        Transform camera = MakeCamera(true);
        Transform prefabs = Obj("Prefabs", null, false).transform;
        // Two backgrounds, each with its own array of four stage sprites, stage0 to stage3.
        for (int i = 1; i <= 2; i++)
        {
            GameObject background = Obj("Background" + i);
            background.AddComponent<SpriteRenderer>();
            background.AddComponent<ChangeStage>().sprite = Assets<Sprite>("stage", 4);
        }

        GameObject canvas = Obj("Canvas");
        UiControler ui = canvas.AddComponent<UiControler>();
        GameObject distance = Obj("Distance", canvas.transform, false);
        Animator notice = distance.AddComponent<Animator>();
        notice.states = new[] { "openNewDistance", "closeNewDistance" };
        notice.times = new[] { 2f };
        distance.AddComponent<distanCeNoti>();
        Label("Text", distance.transform);
        ui.PannelLoadingState = Obj("Loading", canvas.transform, false);
        ui.PannelLoadingState.AddComponent<Image>();
        ui.PannelLoadingState.AddComponent<Animator>();

        GameObject challenge = Obj("PanelChallenges", canvas.transform, false);
        ui.panelChallenges = challenge;
        Label("Title", challenge.transform, "Challenge complete!");
        Btn("CloseChallenge", challenge.transform, () => challenge.SetActive(false));
        Picture("Reward", challenge.transform);
        Label("Subtitle", challenge.transform, "Congratulations,");
        Label("Text", challenge.transform);

        GameObject gift = Obj("PanelGif", canvas.transform, false);
        ui.panelGif = gift;
        Label("Title", gift.transform, "You open a gift!");
        Transform box = Obj("Box", gift.transform).transform;
        box.gameObject.AddComponent<Animator>();
        Picture("Glow", box);
        Label("Amount", Picture("Prize", box).transform);
        Btn("CloseGif", gift.transform, () => gift.SetActive(false));

        // The gameplay Mission is a root object with its own quest list, built the same way as the
        // menu's, so saved mission indexes resolve to the same quests.
        Transform mission = Add<Mission>("Mission").transform;
        mission.GetComponent<Mission>().listMission = Quests();

        GameObject controller = Obj("Gamecontroller");
        Gamecontroller gc = controller.AddComponent<Gamecontroller>();
        gc.canvas = canvas;
        gc.mission = mission.GetComponent<Mission>();
        gc.itemChallenges = "";
        gc.Distance_Obj = distance;
        // Every public GameObject field of Gamecontroller named eff... but not effbg... gets a
        // blank effect named after the field, so a new field of that form is filled without
        // touching this method.
        foreach (FieldInfo field in typeof(Gamecontroller).GetFields())
        {
            if (field.FieldType == typeof(GameObject) && field.Name.StartsWith("eff") && !field.Name.StartsWith("effbg"))
                field.SetValue(gc, Effect(field.Name, prefabs));
        }
        // This must follow the loop, because it relies on the loop having created effScore.
        gc.effScore.AddComponent<Text>();
        // The four background effects are set by hand instead, and only the first starts active.
        gc.effbg1 = Add<ParticleSystem>("Background effect 1").gameObject;
        gc.effbg2 = Add<ParticleSystem>("Background effect 2", null, false).gameObject;
        gc.effbg3 = Add<ParticleSystem>("Background effect 3", null, false).gameObject;
        gc.effbg4 = Add<ParticleSystem>("Background effect 4", null, false).gameObject;
        // Gamecontroller's rules pick enemies and coin groups by array position, so reordering
        // either builder changes what spawns.
        gc.enemy = Enemies(prefabs);
        gc.objCoin = CoinGroups(prefabs);
        gc.magnet = Body("Magnet", "magnet", 0, 0, prefabs);
        gc.shield = Body("Shield", "shield", 0, 0, prefabs);
        gc.boost = Body("Bootsp", "boost", 0, 0, prefabs);
        gc.item = Body("Gift", "item", 0, 0, prefabs);

        GameObject revive = Obj("PanelRevive", canvas.transform, false);
        ui.panelRevive = revive;
        // Results is built before the revive buttons because the EndGame button's last listener
        // shows it.
        GameObject results = Results(canvas.transform, gc.mission, ui);
        Label("Title", revive.transform, "Revive?");
        Btn("Revive", revive.transform, gc.Revive, () => revive.SetActive(false));
        Btn("EndGame", revive.transform, gc.EndGame, () => revive.SetActive(false), () => results.SetActive(true));

        GameObject tutorial = Obj("Tutorial", canvas.transform, false);
        // The venom hint starts hidden and the tap hint shown, and Player receives their Tutorial
        // parent as objTutorial.
        Label("Venom", tutorial.transform, "Hit three venoms in a row in mid-air to become a venom!", false);
        Label("Tap", tutorial.transform, "Tap to jump!");

        Player player = PlayerObject(camera, prefabs);
        player.objTutorial = tutorial;
    }

    static GameObject Results(Transform canvas, Mission mission, UiControler ui)
    {
        GameObject results = Obj("PanelGameOver", canvas, false);
        GameOver gameOver = results.AddComponent<GameOver>();
        Transform r = results.transform;
        Label("Title", r, "Game over");
        gameOver.txtDistance = Label("Distance", r);
        gameOver.txtScore = Label("Score", r);
        gameOver.txtBonus = Label("Bonus", r);
        gameOver.txtCoin = Label("Coin", r);
        gameOver.txtRank = Label("Rank", r);
        gameOver.txtPercent = Label("Mission", r);
        // NewBest starts hidden, and the other result labels start empty for GameOver's fields.
        gameOver.newscore = Label("NewBest", r, "New best!", false).gameObject;
        gameOver.hero = Picture("Hero", r);
        gameOver.mission = mission;
        gameOver.spriteGif = new[] { Asset<Sprite>("boost"), Asset<Sprite>("magnet"), Asset<Sprite>("shield"), Asset<Sprite>("venom"), Asset<Sprite>("coin"), Asset<Sprite>("gem") };
        gameOver.newRank_obj = Obj("PanelNewRank", r, false);
        Label("Title", gameOver.newRank_obj.transform, "New rank!");
        gameOver.newRank_txt = Label("Rank", gameOver.newRank_obj.transform);
        Btn("CloseRankBoard", gameOver.newRank_obj.transform, gameOver.CloseRankBoard);
        Btn("Leaderboard", r, gameOver.CallLeaderBoard);
        Btn("PanelMission", r, gameOver.PanelMission);
        Btn("Menu", r, ui.BtnMenu);
        return results;
    }

    /// <summary>A blank body with a trigger box, tagged for the player's rules.</summary>
    static GameObject Body(string name, string tag, float x, float y, Transform parent, float size = 0.8f)
    {
        GameObject body = Obj(name, parent);
        body.tag = tag;
        // The position is local, so coordinates are relative to the parent, such as a coin group
        // or an Ob3 obstacle.
        body.transform.localPosition = new Vector3(x, y);
        body.AddComponent<SpriteRenderer>();
        // The collider is a square of side size, 0.8 units unless given.
        body.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return body;
    }

    /// <summary>
    /// 22 enemies in left/right pairs, in the order Gamecontroller's spawn rules and the tutorial
    /// expect: walls at x = -2.3 and 2.3, 6-7 and 14-15 and 20-21 across the middle.
    /// </summary>
    static GameObject[] Enemies(Transform prefabs)
    {
        List<GameObject> enemies = new List<GameObject>();
        string[] wallKinds = { "Enemy1", "Goblin", "Enemy2" };
        string[] wallTags = { "E1", "E1", "E2" };
        for (int k = 0; k < 3; k++)
        {
            // Each wall kind adds left then right, so enemies 0, 2 and 4 sit at x = -2.3 and 1, 3
            // and 5 at 2.3.
            enemies.Add(Body(wallKinds[k], wallTags[k], -2.3f, 0, prefabs));
            enemies.Add(Body(wallKinds[k], wallTags[k], 2.3f, 0, prefabs));
        }
        for (int side = 0; side < 2; side++)
        {
            GameObject venom = Obj("Venom1", prefabs);
            // The Venom1 holders sit at x = -0.5 and 0.5 and hold a Thread sprite and the Venom
            // body, whose r is 0.5.
            venom.transform.localPosition = new Vector3(side == 0 ? -0.5f : 0.5f, 0);
            Obj("Thread", venom.transform).AddComponent<SpriteRenderer>();
            Body("Venom", "E1", 0, 0, venom.transform).AddComponent<Venom>().r = 0.5f;
            enemies.Add(venom);
        }
        // Electro, CH1 and Electro give indexes 8 to 13, all tagged E2.
        foreach (string kind in new[] { "Electro", "CH1", "Electro" })
        {
            enemies.Add(Body(kind, "E2", -2.3f, 0, prefabs));
            enemies.Add(Body(kind, "E2", 2.3f, 0, prefabs));
        }
        for (int side = 0; side < 2; side++)
        {
            // The two chains, indexes 14 and 15, both stay at x = 0 and differ only in their array
            // position.
            GameObject chain = Obj("Chain", prefabs);
            Body("Chain", "E2", 0, 0, chain.transform, 0.5f);
            enemies.Add(chain);
        }
        // Bullets take indexes 16 and 17, rockets 18 and 19.
        enemies.Add(Body("Bullet1", "E1", -2.3f, 0, prefabs, 0.5f));
        enemies.Add(Body("Bullet1", "E1", 2.3f, 0, prefabs, 0.5f));
        enemies.Add(Body("rocket", "E2", -2.3f, 0, prefabs));
        enemies.Add(Body("rocket", "E2", 2.3f, 0, prefabs));
        for (int side = 0; side < 2; side++)
        {
            GameObject ob3 = Obj("Ob3", prefabs);
            for (int i = 0; i < 3; i++)
            {
                // Each Ob3 is a three-step stair: i = 0 at (-1.5, 0), i = 1 at (0, 0.6), i = 2 at
                // (1.5, 1.2), each part with its own Dust effect for Bore.
                GameObject part = Body("Ob3_" + i, "E2", -1.5f + 1.5f * i, 0.6f * i, ob3.transform, 0.6f);
                part.AddComponent<Bore>().particle = Effect("Dust", prefabs);
            }
            enemies.Add(ob3);
        }
        return enemies.ToArray();
    }

    /// <summary>
    /// xy is read as x, y pairs with one coin per pair, so its length must be even; Coins0's 0, 0,
    /// 0, 0.7 gives two coins, one 0.7 above the other.
    /// </summary>
    static GameObject CoinGroup(string name, string coin, Transform prefabs, params float[] xy)
    {
        GameObject group = Obj(name, prefabs);
        for (int i = 0; i < xy.Length; i += 2)
            Body(coin, "coin", xy[i], xy[i + 1], group.transform, 0.5f);
        return group;
    }

    /// <summary>
    /// 11 coin groups where CreateCoin and the bonus zone place them: 1 left wall, 2 right wall,
    /// 3 and 4 diagonals, 7 and 8 arcs, 5-6 and 9-10 rows across.
    /// </summary>
    static GameObject[] CoinGroups(Transform prefabs)
    {
        return new[]
        {
            CoinGroup("Coins0", "silver", prefabs, 0, 0, 0, 0.7f),
            CoinGroup("CoinsLeft", "silver", prefabs, -2.3f, 0, -2.3f, 0.7f, -2.3f, 1.4f),
            CoinGroup("CoinsRight", "silver", prefabs, 2.3f, 0, 2.3f, 0.7f, 2.3f, 1.4f),
            CoinGroup("CoinsLeftToRight", "coin", prefabs, -1.6f, 0, -0.8f, 0.4f, 0, 0.8f, 0.8f, 1.2f, 1.6f, 1.6f),
            CoinGroup("CoinsRightToLeft", "coin", prefabs, 1.6f, 0, 0.8f, 0.4f, 0, 0.8f, -0.8f, 1.2f, -1.6f, 1.6f),
            CoinGroup("CoinsRow1", "coin", prefabs, -1.6f, 0, -0.8f, 0, 0, 0, 0.8f, 0, 1.6f, 0),
            CoinGroup("CoinsRow2", "purple", prefabs, -1.6f, 0, -0.8f, 0, 0, 0, 0.8f, 0, 1.6f, 0),
            CoinGroup("CoinsArc1", "purple", prefabs, -1.6f, 0, -0.8f, 0.3f, 0, 0.4f, 0.8f, 0.3f, 1.6f, 0),
            CoinGroup("CoinsArc2", "silver", prefabs, -1.6f, 0, -0.8f, 0.3f, 0, 0.4f, 0.8f, 0.3f, 1.6f, 0),
            CoinGroup("CoinsRow3", "silver", prefabs, -1.6f, 0, -0.8f, 0, 0, 0, 0.8f, 0, 1.6f, 0),
            CoinGroup("CoinsRow4", "coin", prefabs, -1.6f, 0, -0.8f, 0, 0, 0, 0.8f, 0, 1.6f, 0),
        };
    }

    /// <summary>The runner, a child of the camera; children 3 to 6 as Player.Start reads them.</summary>
    static Player PlayerObject(Transform camera, Transform prefabs)
    {
        // Under the camera at (0, 0, -10), local (-2.3, 3, 10) starts the runner at world (-2.3,
        // 3, 0), the left wall's x.
        GameObject go = Obj("Player", camera);
        go.transform.localPosition = new Vector3(-2.3f, 3, 10);
        go.AddComponent<SkeletonAnimation>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.6f, 1);
        go.AddComponent<SkeletonGhost>();
        go.AddComponent<Animator>();
        go.AddComponent<MeshRenderer>();
        Player player = go.AddComponent<Player>();
        player.speedJump = 2;
        player.speedJumpAM = 1;
        // These private fields get their sizes by reflection: boxsize and boxsize3 get the
        // collider's 0.6 by 1, boxsize1 gets 1.2 by 1.2 and boxsize2 gets 1 by 1.
        SetSerialized(player, "boxsize", box.size);
        SetSerialized(player, "boxsize1", new Vector2(1.2f, 1.2f));
        SetSerialized(player, "boxsize2", new Vector2(1, 1));
        SetSerialized(player, "boxsize3", box.size);
        // There is one skeleton for each Bonus value: none, venom, goblin and electro.
        player.noneBonus = Asset<SkeletonDataAsset>("spider");
        player.venomBonus = Asset<SkeletonDataAsset>("venom");
        player.goblinBonus = Asset<SkeletonDataAsset>("goblin");
        player.electroBonus = Asset<SkeletonDataAsset>("electro");
        player.effBonus = Effect("EffBonus", prefabs);
        player.effEndBonus = Effect("EffEndBonus", prefabs);
        player.effContactWall = Effect("EffContactWall", prefabs);
        for (int i = 0; i < 4; i++)
            Add<ParticleSystem>("Particles" + i, player.effContactWall.transform);

        Transform p = go.transform;
        // Children are created in the order Trail, Snow, Electro, Goblin, Magnet, Shield, Tail,
        // Wind, which puts Goblin, Magnet, Shield and Tail at indexes 3 to 6.
        Add<TrailRenderer>("Trail", p);
        player.objSnow = Obj("Snow", p, false);
        player.objSnow.AddComponent<StaticRotation>();
        player.objBonusElectro = Obj("Electro", p, false);
        player.listObjElectro = new List<BonusElectro>();
        for (int i = 1; i <= 3; i++)
        {
            // Three electro orbs, each an untagged body with an inactive Spark child, go into
            // listObjElectro in creation order.
            GameObject orb = Body("electro" + i, "Untagged", 0, 0, player.objBonusElectro.transform, 0.5f);
            Obj("Spark", orb.transform, false);
            player.listObjElectro.Add(orb.AddComponent<BonusElectro>());
        }
        Obj("Goblin", p, false);
        Add<ParticleSystem>("Particles", Obj("Magnet", p, false).transform);
        Add<ParticleSystem>("Particles", Obj("Shield", p, false).transform);
        Add<TailSpider>("Tail", p);
        player.objWind = Obj("Wind", p, false);
        // VenomStart is a child of the camera, not of the player, and starts hidden; Play.PlayAM
        // activates it and plays its Start animation from the beginning.
        player.venomStart = Obj("VenomStart", camera, false);
        player.venomStart.AddComponent<SkeletonAnimation>().AnimationName = "Start";
        player.venomStart.AddComponent<Play>();
        return player;
    }
}
