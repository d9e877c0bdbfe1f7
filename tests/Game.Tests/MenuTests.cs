/*
 * Drives the menu scene end to end through the host: each test seeds PlayerPrefs or Data values,
 * launches scene 0, clicks buttons by object name, and reads back texts, panel activity and stored
 * values. Most tests pass through Play and CloseDaily before they reach the main menu buttons.
 * Fresh resets all static state before each test, so balances start from a cleared store. Values
 * that the scene reads on load must be seeded before Launch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Xunit;

public class MenuTests : Fresh
{
    static int Today => Data.GetValue("day");

    [Fact]
    public void LaunchWarmsUpThenShowsBalancesMissionsAndHero()
    {
        PlayerPrefs.SetInt("coin", 1234);
        PlayerPrefs.SetInt("gem", 7);
        Scenes.Register();
        Host.LoadScene(0);
        // A single step already creates the game controller; the checks on the loading flag and on
        // UIStart come only after the 1.5-second warm-up.
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<Gamecontroller>());
        Host.Wait(1.5f);
        Assert.True(LoadingController.emuGameplayEnd);
        Assert.NotNull(Object.FindObjectOfType<UIStart>());
        // The stored 1,234 coins show as 1,334: 100 more are credited during launch, and the
        // balance is formatted with a thousands separator.
        Assert.Equal("1,334", Text("MainMenu/Coin"));
        Assert.Equal("7", Text("MainMenu/Gem"));
        // The three mission slots must hold three different values.
        Assert.Equal(3, new[] { "mission1", "mission2", "mission3" }.Select(Data.GetValue).Distinct().Count());
        Click("Play");
        Click("CloseDaily");
        Assert.True(Active("Hero"));
    }

    [Fact]
    public void DailyBonusOpensOnceADay()
    {
        // With day and countDay seeded, the launch opens the bonus panel at Day 3, and the coin
        // balance ends at 300.
        PlayerPrefs.SetInt("day", 20000101);
        PlayerPrefs.SetInt("countDay", 2);
        Launch();
        Assert.True(Active("PanelDailyBonus"));
        Assert.Equal("Day 3", Text("PanelDailyBonus/Day"));
        Assert.Equal(300, Data.GetValue("coin"));
        Click("CloseDaily");
        Assert.False(Active("PanelDailyBonus"));

        // Host.Reset and the cleared static loading flags relaunch the scene while the stored
        // preferences remain, so the bonus panel stays shut and the coins stay at 300 instead of
        // being paid again.
        Host.Reset();
        LoadingController.emuGameplay = LoadingController.emuGameplayEnd = false;
        Launch();
        Assert.False(Active("PanelDailyBonus"));
        Assert.Equal(300, Data.GetValue("coin"));
    }

    [Fact]
    public void MenuButtonsOpenPanelsAndPlay()
    {
        Launch();
        Click("Play");
        Click("CloseDaily");
        // Each tuple is the opening button, the panel it shows and its closing button. Quest and
        // Mission open the same PanelQuest, and Particles1 must be hidden while a panel is open
        // and return once it closes.
        foreach (var (open, panel, close) in new[] { ("Character", "PanelCharacter", "CloseCharacter"), ("Quest", "PanelQuest", "CloseQuest"),
            ("Mission", "PanelQuest", "CloseQuest"), ("Challenge", "PanelChallenge", "CloseChallenge"), ("Shop", "PanelShop", "CloseShop"), ("Setting", "PanelSetting", "CloseSetting") })
        {
            Click(open);
            Assert.True(Active(panel));
            Assert.False(Active("Particles1"));
            Click(close);
            Assert.False(Active(panel));
            Assert.True(Active("Particles1"));
        }
        // StartBtn1 and then Back must fire these triggers in this order on both MainMenu and
        // PanelStart; each recorded trigger list is compared as a whole.
        Click("StartBtn1");
        Click("Back");
        Assert.Equal(new[] { "isPressStart", "isBack" }, GameObject.Find("MainMenu").GetComponent<Animator>().triggers);
        Assert.Equal(new[] { "isStart", "isBack" }, GameObject.Find("PanelStart").GetComponent<Animator>().triggers);

        // With the starting balance, MoreLife opens PanelBuyMore. GoShop then swaps it for the
        // shop, where Addcoin brings the coins to 100,100 (the 100 credited at launch plus
        // 100,000) and the gems to 1,000.
        Click("MoreLife");
        Assert.True(Active("PanelBuyMore"));
        Click("CancelGoShop");
        Assert.False(Active("PanelBuyMore"));
        Click("MoreLife");
        Click("GoShop");
        Assert.True(Active("PanelShop"));
        Assert.False(Active("PanelBuyMore"));
        Click("Addcoin");
        Assert.Equal(100100, Data.GetValue("coin"));
        Assert.Equal(1000, Data.GetValue("gem"));
        Click("CloseShop");

        // Cancelling the rating panel only closes it, but after noRating_btn a further Rate click
        // no longer opens the panel.
        Click("Rate");
        Click("canCelRating_btn");
        Assert.False(Active("PanelRating"));
        Click("Rate");
        Click("noRating_btn");
        Click("Rate");
        Assert.False(Active("PanelRating"));

        // CallNotiPanel can be called directly, and it puts its message in PanelNotice's Message
        // text.
        UIStart.instance.CallNotiPanel("Hello");
        Assert.Equal("Hello", Text("PanelNotice/Message"));
        Click("ClosePanel");
        Assert.False(Active("PanelNotice"));

        Click("StartBtn2");
        Assert.NotNull(Object.FindObjectOfType<Player>());
    }

    [Fact]
    public void HeroScreenUnlocksUpgradesAndChoosesTheHero()
    {
        Launch();
        Click("Play");
        Click("CloseDaily");
        Click("Character");
        // Luff is locked: the Upgrade button reads Unlock at a price of 16000, and without enough
        // coins it opens PanelBuyMore instead.
        Click("Hero2");
        Assert.Equal("Luff", Text("Info/Name"));
        Assert.Equal("Unlock", Text("Upgrade/Action"));
        Assert.Equal("16000", Text("Upgrade/Price"));
        Click("Upgrade");
        Assert.True(Active("PanelBuyMore"));
        Click("CancelGoShop");

        // With 20,000 coins, the first Upgrade click unlocks the hero for 16,000 and the second
        // raises it to level 2 for 500, leaving 3,500; the price then shown rises to 575.
        Data.AddNewValue("coin", 20000);
        Click("Upgrade");
        Click("Upgrade");
        Assert.Equal(20000 - 16000 - 500, Data.GetValue("coin"));
        Assert.Equal("Level 2", Text("LevelInfo/Line0"));
        Assert.Equal("Shield +1", Regex(Text("NextLevel/Line1")));
        Assert.Equal("575", Text("Upgrade/Price"));
        Assert.Equal(1 / 6f, GameObject.Find("Info").transform.GetChild(4).GetChild(2).GetComponent<Image>().fillAmount, 3);
        Assert.Equal("2", Text("Health/Value"));
        Assert.False(GameObject.Find("Hero2").GetComponent<Button>().interactable);

        // Raising the upgradehero count by 9 makes the next Upgrade click also open the rating
        // panel.
        Data.AddNewValue("upgradehero", 9);
        Click("Upgrade");
        Assert.True(Active("PanelRating"));
        Click("canCelRating_btn");

        // A hero already at maxLv shows MaxLevel as its price, and clicking Upgrade leaves the
        // coins unchanged.
        Character.santa.level = Character.santa.maxLv;
        Click("Hero4");
        Assert.Equal("MaxLevel", Text("Upgrade/Price"));
        int coins = Data.GetValue("coin");
        Click("Upgrade");
        Assert.Equal(coins, Data.GetValue("coin"));
        Click("Hero1");
        Assert.Equal("Spider Ninja", Text("Info/Name"));

        Click("Outfit");
        Assert.True(Active("Outfits"));
        Click("Power");
        Assert.False(Active("Outfits"));

        // The hero on screen when the panel closes is saved as luffy and becomes Player.hero for
        // the next run, down to the Spine skeleton data that the player uses.
        Click("Hero2");
        Click("CloseCharacter");
        Assert.Equal("luffy", PlayerPrefs.GetString("hero"));
        Click("StartBtn2");
        Host.Step();
        Assert.Same(Character.luffy, Player.hero);
        Assert.Equal("luffy", Player.instance.GetComponent<SkeletonAnimation>().skeletonDataAsset.name);
    }

    /// <summary>
    /// Removes every run of text between angle brackets, so &lt;b&gt;Shield&lt;/b&gt; +1 becomes
    /// Shield +1.
    /// </summary>
    static string Regex(string s) => System.Text.RegularExpressions.Regex.Replace(s, "<[^>]+>", "");

    [Fact]
    public void OutfitsAreTriedBoughtEquippedAndWorn()
    {
        Launch();
        Click("Play");
        Click("CloseDaily");
        PlayerPrefs.SetInt("spider21", 1);
        // The 150 added gems cover BuySet1's price of 100 once and leave 50, which is too few for
        // BuySet2 later.
        Data.AddNewValue("gem", 150);
        Click("Character");
        Click("Outfit");
        Assert.Contains("collect more 5 items", Text("Outfit1/Info"));
        Assert.Equal("100", Text("BuySet1/Price"));
        // Try2 puts skin 2 on the hero without buying it.
        Click("Try2");
        Assert.Same(Character.spider.listSkin[2], Character.spider.GetSkin());
        Click("BuySet1");
        Assert.Equal(50, Data.GetValue("gem"));
        Assert.StartsWith("Yahoo", Text("Outfit1/Info"));
        Assert.Equal("Equip", Text("Equip1/Label"));
        // Equip toggles: the first click wears set 1 and shows the Spider_1 skin and the trail0
        // material on the menu hero, and the second click returns to the default skin at
        // listSkin[0].
        Click("Equip1");
        Assert.Equal("Unequip", Text("Equip1/Label"));
        var hero = GameObject.Find("Hero");
        Assert.Equal("Spider_1", hero.GetComponent<SkeletonAnimation>().initialSkinName);
        Assert.Equal("spider", hero.GetComponent<SkeletonAnimation>().skeletonDataAsset.name);
        Assert.Equal("trail0", hero.GetComponent<ChangeSkinPlayer>().trail.material.name);
        Click("Equip1");
        Assert.Same(Character.spider.listSkin[0], Character.spider.GetSkin());
        Click("BuySet2");
        Assert.True(Active("PanelBuyMore"));
        Click("CancelGoShop");
        // Previews from ChangeSkin2 or Try2 are dropped when the Character panel closes, which
        // leaves the default skin.
        Click("ChangeSkin2");
        Assert.Same(Character.spider.listSkin[2], Character.spider.GetSkin());
        Click("Try2");
        Click("CloseCharacter");
        Assert.Same(Character.spider.listSkin[0], Character.spider.GetSkin());
    }

    [Fact]
    public void BoostsAreBoughtAndUsedInTheNextRun()
    {
        PlayerPrefs.SetInt("tutorial", 1);
        Launch();
        Click("Play");
        Click("CloseDaily");
        // Without enough coins, a boost opens PanelBuyMore and its flag stays false.
        Click("DoubleCoin");
        Assert.True(Active("PanelBuyMore"));
        Assert.False(Player.doubleCoin);
        Click("CancelGoShop");
        Data.AddNewValue("coin", 3000);
        Data.AddNewValue("gem", 5);
        // Each purchase hides child 4 and shows child 5 of its button; together the six purchases
        // take the balance to 1,000 coins and 0 gems.
        foreach (var name in new[] { "DoubleCoin", "MoreLife", "BoostStart", "VenomPower", "Magnet", "Shield" })
        {
            Click(name);
            Assert.False(GameObject.Find(name).transform.GetChild(4).gameObject.activeSelf);
            Assert.True(GameObject.Find(name).transform.GetChild(5).gameObject.activeSelf);
        }
        Assert.Equal(1000, Data.GetValue("coin"));
        Assert.Equal(0, Data.GetValue("gem"));

        // Bought boosts act in the run: MoreLife adds one health, the life and doubleCoin flags
        // are false after the first step, boost and magnet are on after 2 seconds, and a single
        // collected coin counts 2.
        Click("StartBtn2");
        Host.Step();
        var player = Player.instance;
        Assert.Equal(Player.hero.GetHealth() + 1, player.health);
        Assert.False(Player.life || Player.doubleCoin);
        Host.Wait(2);
        Assert.True(player.isBoost && player.isMagnet);
        Object.Instantiate(Gamecontroller.instance.objCoin[1].transform.GetChild(0).gameObject, player.transform.position, Quaternion.identity);
        Host.Step();
        Assert.Equal(2, Gamecontroller.instance.coin);
        // Venom is the active bonus 8 seconds later; after 25 more seconds, power and shield have
        // ended, and the shield's use is counted once in useshield.
        Host.Wait(8);
        Assert.Equal(Bonus.venom, player.bonus);
        Host.Wait(25);
        Assert.False(Player.power || Player.shield);
        Assert.Equal(1, Data.GetValue("useshield"));
    }

    [Fact]
    public void QuestsShowProgressAndClaimRewards()
    {
        // The seeded counters give 16 quest rows: the first shows 2/5 with its claim button
        // hidden, and the second offers 200 coins.
        Data.AddNewValue("venom", 10);
        Data.AddNewValue("electro", 2);
        Launch();
        Click("Play");
        Click("CloseDaily");
        Click("Quest");
        var rows = GameObject.Find("Content").transform;
        Assert.Equal(16, rows.childCount);
        Assert.Equal("2/5", rows.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text);
        Assert.False(rows.GetChild(0).GetChild(3).gameObject.activeSelf);
        Assert.Equal("200", rows.GetChild(1).GetChild(3).GetChild(0).GetComponent<Text>().text);
        int coins = Data.GetValue("coin");
        // Claiming pays the 200, greys the row and disables its button; Host.Click then finds no
        // clickable Claim, so the reward can't be taken twice.
        Click("Claim");
        Assert.Equal(coins + 200, Data.GetValue("coin"));
        Assert.Equal(Color.grey, rows.GetChild(1).GetComponent<Image>().color);
        Assert.False(rows.GetChild(1).GetChild(3).GetComponent<Button>().interactable);
        Assert.False(Host.Click("Claim"));
    }

    [Fact]
    public void ChallengeCountsDownAndEnds()
    {
        // The challenge began an hour ago with 12,500 of 50,000 metres, which is 25%, leaving 11
        // of its 12 hours. Either time text is accepted because the clock may tick a second
        // between seeding and reading.
        PlayerPrefs.SetInt("countmettime", ExtensionMethods.TimeCurrent() - 3600);
        PlayerPrefs.SetInt("countmet", 12500);
        Launch();
        Click("Play");
        Click("CloseDaily");
        Click("Challenge");
        Host.Step();
        Assert.Equal("Jump 50,000m", Text("PanelChallenge/Challenge"));
        Assert.Contains("25", Text("PanelChallenge/Percent"));
        Assert.Equal("12,500/50,000", Text("PanelChallenge/Progress"));
        Assert.Contains(Text("PanelChallenge/TimeLeft"), new[] { "Time left: 11:00:00", "Time left: 10:59:59" });
        Assert.Equal(0.25f, GameObject.Find("PanelChallenge").GetComponent<Challenge>().imgProgress.fillAmount);

        // Reaching 50,000 ends the challenge, and Application.LoadLevel(0) reloads the menu so
        // that the new count is read.
        PlayerPrefs.SetInt("countmet", 50000);
        Application.LoadLevel(0);
        Host.Step();
        Click("Challenge");
        Host.Step();
        Assert.Equal("Challenge ended!", Text("PanelChallenge/Challenge"));
        Assert.Contains(Text("PanelChallenge/TimeLeft"), new[] { "New challenge in 11:00:00", "New challenge in 10:59:59" });

        // A start 43,300 seconds back is 100 seconds past 12 hours, so opening the panel resets
        // the count to 0 and restarts the timer at the current time.
        PlayerPrefs.SetInt("countmettime", ExtensionMethods.TimeCurrent() - 43300);
        Application.LoadLevel(0);
        Host.Step();
        Click("Challenge");
        Assert.Equal(0, Data.GetValue("countmet"));
        Assert.InRange(Data.GetValue("countmettime"), ExtensionMethods.TimeCurrent() - 1, ExtensionMethods.TimeCurrent());
    }
}
