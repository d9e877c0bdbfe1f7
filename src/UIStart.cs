/*
 * Drives the main menu. Awake generates or reopens missions and opens the daily bonus when a new
 * day is detected after the warm-up. Update re-applies, every frame, the coin and gem labels,
 * which of the two video reward buttons is shown, and whether the menu character and the three
 * particle objects are visible, based on which panels are open. Button handlers toggle panels,
 * play the button sound and log analytics events. Video, leaderboard and mission requests go out
 * through static flags on VideoAds, GameCenterController and this class rather than through direct
 * calls.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using UnityEngine.UI;

public class UIStart : MonoBehaviour
{

    public GameObject player;
    public GameObject trailrender;
    public GameObject venomStart;
    public GameObject PanelCharacter;
    public GameObject PanelQuest;
    public GameObject PanelChallenge;
    public GameObject PanelStart;
    public GameObject PanelSetting;
    public GameObject PanelShop;
    public GoogleAnalyticsV4 Analyze_obj;
    public DailyBonus dailyBonus;

    public GameObject par1;
    public GameObject par2;
    public GameObject par3;
    public Text txtCoin;
    public Text txtGem;
    public Text txtCoin2;
    public Text txtGem2;
    public static bool mission;
    public GameObject buyMore_obj;
    public GameObject rating_obj;
    public GameObject exit_obj;
    public GameObject effcoin;
	public static UIStart instance;
    Hero hero;
    public Transform canvas2;
    public GameObject[] ads_BTN;

    public static bool canEarnVideo;
    public static bool isInitedVideo_btn;

    public GameObject localAds;
    public GameObject noti_panel_obj;
    public Text rs_txt;


    void Awake()
    {
        instance = this;
        Debug.Log(PlayerPrefs.GetInt("day"));
        Debug.Log(PlayerPrefs.GetInt("countDay"));
        // When Data.CheckNewData is true, a fresh mission set is generated. Otherwise the quest
        // panel opens at once only if CheckMission holds for all three missions.
        if (Data.CheckNewData())
        {
            PanelQuest.GetComponent<Mission>().NewMission();
        }
        else if (
            PanelQuest.GetComponent<Mission>().CheckMission("mission1") &&
            PanelQuest.GetComponent<Mission>().CheckMission("mission2") &&
            PanelQuest.GetComponent<Mission>().CheckMission("mission3")
            )
        {
            PanelQuest.SetActive(true);
        }

        hero = Character.spider;

        // Only a positive value from CheckNewDay triggers the daily bonus, once the warm-up has
        // ended, so the panel opens on the menu that stays.
        int day = LoadingController.emuGameplayEnd ? Data.CheckNewDay() : 0;
        if (day > 0)
        {
            dailyBonus.Daily(day);

        }
    }
    // Use this for initialization
    void Start()
    {
        // Each menu load re-arms the video reward button, so one button can appear again after an
        // earlier earn request cleared canEarnVideo.
        canEarnVideo = true;
        isInitedVideo_btn = false;
        Analyze_obj.StartSession();
    }

    /// <summary>
    /// A plus sign is added only for positive amounts: 50 shows "+50", -20 shows "-20", and 0 shows
    /// "0".
    /// </summary>
    public void CreateEffCoin(int coin, Vector3 position)
    {

        GameObject eff = Instantiate(effcoin) as GameObject;
        if (coin > 0)
        {
            eff.GetComponent<Text>().text = "+" + coin.ToString();
        }
        else
        {
            eff.GetComponent<Text>().text = coin.ToString();
        }
        eff.transform.SetParent(canvas2, false);
        eff.transform.position = position;
    }

    public void CreateEffGem(int gem, Vector3 position)
    {

        GameObject eff = Instantiate(effcoin) as GameObject;
        if (gem > 0)
        {
            eff.GetComponent<Text>().text = "+" + gem.ToString();
        }
        else
        {
            eff.GetComponent<Text>().text = gem.ToString();
        }
        // Gems reuse the coin effect prefab and are told apart only by this magenta tint.
        eff.GetComponent<Text>().color = new Color32(255, 0, 255, 255);
        eff.transform.SetParent(canvas2, false);
        eff.transform.position = position;
    }


    void Update()
    {
        // Once a video ad is ready and earning is allowed, one of the two buttons is picked.
        // Random.Range(0, 2) with int bounds returns 0 or 1, so each button has even odds.
        // isInitedVideo_btn then locks the choice in. Until that happens, both buttons are forced
        // off every frame.
        if (UnityEngine.Advertisements.Advertisement.IsReady() && canEarnVideo && !isInitedVideo_btn)
        {
            int ran = Random.Range(0, 2);
            if (ran == 1)
            {
                ads_BTN[0].SetActive(true);
            }
            else
            {
                ads_BTN[1].SetActive(true);
            }
            isInitedVideo_btn = true;
        }else if(! isInitedVideo_btn)
        {
            ads_BTN[0].SetActive(false);
            ads_BTN[1].SetActive(false);
        }

        // Other scripts set the static mission flag to open the quest panel. It is cleared here so
        // the panel opens only once per request.
        if (mission)
        {
            PanelQuest.SetActive(true);
            mission = false;
        }

        // The labels are re-read every frame and formatted with group separators, so 1234567
        // becomes 1,234,567 in a culture that uses commas.
        txtCoin.text = Data.GetValue("coin").ToString("N0");
        txtGem.text = Data.GetValue("gem").ToString("N0");
        txtCoin2.text = txtCoin.text;
        txtGem2.text = txtGem.text;

        // The character is hidden behind any overlay and during the warm-up. On the character
        // panel it is pinned at (0.7, 1.7) with its Animator off, and otherwise it animates
        // freely.
        if ((localAds.activeSelf) || (PanelChallenge.activeSelf) || (PanelShop.activeSelf) || (dailyBonus.gameObject.activeSelf) || (PanelSetting.activeSelf) || (PanelQuest.activeSelf) || (rating_obj.activeSelf) || (buyMore_obj.activeSelf) || (exit_obj.activeSelf) || (noti_panel_obj.activeSelf) || (LoadingController.emuGameplayEnd == false))
        {
            player.SetActive(false);
        }
        else if (PanelCharacter.activeSelf)
        {
            player.SetActive(true);
            player.transform.position = new Vector3(0.7f, 1.7f);
            player.GetComponent<Animator>().enabled = false;
        }
        else
        {
            player.SetActive(true);
            player.GetComponent<Animator>().enabled = true;
        }


        // This list leaves out the local ads, rating, buy-more, exit and notification panels, so
        // the particles stay on over those panels.
        if (
            (PanelChallenge.activeSelf) ||
            (PanelShop.activeSelf) ||
            (dailyBonus.gameObject.activeSelf) ||
            (PanelQuest.activeSelf) ||
            (PanelCharacter.activeSelf) ||
            (PanelSetting.activeSelf)
        )
        {
            par1.SetActive(false);
            par2.SetActive(false);
            par3.SetActive(false);
        }
        else
        {
            par1.SetActive(true);
            par2.SetActive(true);
            par3.SetActive(true);
        }

    }

    public void LoadScene(int level)
    {
        // Loads by build index through the older Application.LoadLevel API.
        Application.LoadLevel(level);
    }

    public void StartBtn1()
    {
        // Both the first child's Animator and the start panel's Animator receive a trigger, and
        // Back sends isBack to the same pair.
        transform.GetChild(0).GetComponent<Animator>().SetTrigger("isPressStart");
        PanelStart.GetComponent<Animator>().SetTrigger("isStart");
        SoundManager.instance.start.PlayClip();
        Analyze_obj.LogEvent("PRESS BUTTON", "PLAY MAINMENU", "PRESS PLAY", 0);

    }

    public void Back()
    {
        transform.GetChild(0).GetComponent<Animator>().SetTrigger("isBack");
        PanelStart.GetComponent<Animator>().SetTrigger("isBack");
        SoundManager.instance.start.PlayClip();
    }

    public void StartBtn2()
    {
        StartCoroutine(startAM());
        SoundManager.instance.button.PlayClip();
        Analyze_obj.LogEvent("PRESS BUTTON", "PLAY GAMERUN", "PRESS PLAY", 0);
    }

    /// <summary>
    /// Waits one frame before setting the Start bool and switching the Spine animation to JumpDown.
    /// </summary>
    IEnumerator startAM()
    {
        yield return null;
        player.GetComponent<Animator>().SetBool("Start", true);
        player.GetComponent<SkeletonAnimation>().AnimationName = "JumpDown";

    }

    public void CharacterUpgrade()
    {
        // The particles take the panel's old state, so opening the character panel hides them and
        // closing it shows them again.
        var a = PanelCharacter.activeSelf;
        PanelCharacter.SetActive(!a);
        par1.SetActive(a);
        par2.SetActive(a);
        par3.SetActive(a);
        SoundManager.instance.button.PlayClip();
        player.transform.position = new Vector3(0, 1.5f);
    }

    public void Quest()
    {
        PanelQuest.SetActive(!PanelQuest.activeSelf);
        SoundManager.instance.button.PlayClip();
    }

    /// <summary>
    /// Toggles the same quest panel as Quest.
    /// </summary>
    public void Mission()
    {
        PanelQuest.SetActive(!PanelQuest.activeSelf);
        SoundManager.instance.button.PlayClip();
    }


    public void Challenge()
    {
        PanelChallenge.SetActive(!PanelChallenge.activeSelf);
        SoundManager.instance.button.PlayClip();
    }

    /// <summary>
    /// Each call adds 100000 coins and 1000 gems.
    /// </summary>
    public void Addcoin()
    {
        Data.AddValue("coin", 100000);
        Data.AddValue("gem", 1000);
        SoundManager.instance.button.PlayClip();
    }

    public void Shop()
    {
        // Opening or closing the shop also closes the buy-more, character and quest panels.
        Analyze_obj.LogEvent("PRESS BUTTON", "SHOP BUTTON", "PRESS SHOP", 0);
        PanelShop.SetActive(!PanelShop.activeSelf);
        SoundManager.instance.button.PlayClip();
        buyMore_obj.SetActive(false);
        PanelCharacter.SetActive(false);
        PanelQuest.SetActive(false);
    }

    public void Setting()
    {
        Analyze_obj.LogEvent("PRESS BUTTON", "PLAY SETTING", "PRESS SETTING", 0);
        PanelSetting.SetActive(!PanelSetting.activeSelf);
        SoundManager.instance.button.PlayClip();
    }

    public void NotEnoughGC()
    {
        player.transform.position = new Vector3(0, 1.5f);
        buyMore_obj.SetActive(true);

    }
    public void CancelGoShop()
    {
        buyMore_obj.SetActive(false);
    }

    public void CallRating()
    {

        player.transform.position = new Vector3(0, 1.5f);
        // The rating prompt keeps appearing until noRating_btn writes the norating key. Cancelling
        // only hides it for now.
        if (!PlayerPrefs.HasKey("norating"))
        {
            rating_obj.SetActive(true);
        }
    }

    public void canCelRating_btn()
    {
        rating_obj.SetActive(false);
    }
    public void noRating_btn()
    {
        rating_obj.SetActive(false);
        PlayerPrefs.SetInt("norating", 1);
    }

    public void CallBonusVideo()
    {

        player.SetActive(false);
        VideoAds.isCallBonus = true;
        VideoAds.callVideoAds = true;

    }

    public void CallGameCenter()
    {

        GameCenterController.CallLeaderBoard = true;
    }

    public void CallEarnGem()
    {

        player.SetActive(false);
        VideoAds.isCallEarnGem = true;
        VideoAds.callVideoAds = true;
        // Clearing canEarnVideo keeps Update from choosing a video button again until Start runs
        // on the next menu load.
        canEarnVideo = false;
    }

    public void CallEarnCoin()
    {

        VideoAds.isCallEarnCoin = true;
        VideoAds.callVideoAds = true;
        canEarnVideo = false;
    }

    /// <summary>
    /// Shows the given text in the notification panel, and ClosePanel hides it again.
    /// </summary>
    public void CallNotiPanel(string input)
    {
        rs_txt.text = input;
        noti_panel_obj.SetActive(true);
    }
    public void ClosePanel()
    {
        noti_panel_obj.SetActive(false);
    }
}
