/*
 * Runs the end-of-run screen. OnEnable refreshes the cached leaderboard rank and asks
 * GameCenterController to post the score when logged in. Start records the run: it updates stored
 * records and quest values, splits the score into a base part and the hero's level bonus, credits
 * coins and may grant a challenge reward. Update then opens a random gift once one is collected
 * and the challenge panel is closed, and counts the score up on screen while neither panel is
 * open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class GameOver : MonoBehaviour
{
    public Text txtCoin;
    public Text txtDistance;
    public Text txtScore;
    public Text txtBonus;
    public Text txtRank;
    public Text txtPercent;
    public GameObject newscore;
    public Image hero;
    /// <summary>
    /// Run score with the level multiplier divided out; bonus holds the remainder, so the two add
    /// back to the run score.
    /// </summary>
    private float score;
    private float bonus;
    private float scoreSmooth;
    /// <summary>
    /// Read in Start before the run is recorded, so Update compares the count-up against the
    /// previous best.
    /// </summary>
    private int highscore;
    public Mission mission;

    /// <summary>
    /// Shared cached rank; 0 means none known, and GetPlayerRank treats a smaller positive value as
    /// an improvement.
    /// </summary>
    public static int currentRank = 0;
    public GameObject newRank_obj;
    /// <summary>
    /// Index 0 to 3 are the boost, magnet, shield and power icons, 4 the coin icon and 5 the gem
    /// icon.
    /// </summary>
    public Sprite[] spriteGif;
    public Text newRank_txt;

    void OnEnable()
    {
        //Update Player Rank
        if (GameCenterController.rank > 0)
        {
            // A positive live rank wins; PlayerPrefs is read only while nothing is cached, so a
            // rank cached by an earlier screen survives a live rank of 0.
            currentRank = GameCenterController.rank;
        }
        else if (currentRank == 0)
        {
            //Load player rank
            currentRank = PlayerPrefs.GetInt("rank");
        }

        if (currentRank > 0)
        {
            txtRank.text = currentRank.ToString();
        }

        //Post score game
        if (GameCenterController.isLogin)
        {
            FindObjectOfType<GameCenterController>().DoPostScore();
        }

        //Load StartAd Interstitial 
        StartAppInit.isCallInterAds = true;

    }

    /// <summary>
    /// Example: cached 120 and live 95 opens the panel with 95 and saves it; with nothing cached
    /// (0) no positive rank is below it, so the panel stays closed and currentRank stays 0.
    /// </summary>
    public void GetPlayerRank()
    {
        int rank = GameCenterController.rank;
        if (rank > 0)
        {
            txtRank.text = rank.ToString();
        }
        if ((GameCenterController.rank < currentRank) && (GameCenterController.rank > 0))
        {
            newRank_obj.SetActive(true);
            currentRank = rank;
            newRank_txt.text = currentRank.ToString();
            PlayerPrefs.SetInt("rank", currentRank);
        }

    }

    public void CloseRankBoard()
    {
        newRank_obj.SetActive(false);
    }

    void Start()
    {
        GoogleAnalyticsV4.instance.LogEvent("EndGame", Player.hero.level.ToString(), "Day " + Data.GetValue("countDay"),
            (long) Gamecontroller.instance.score);
        highscore = Data.GetValue("highscore");
        // A tie with the record also counts as a beat.
        if (Gamecontroller.instance.score >= highscore)
        {
            Data.AddValue("beatscore", 1);
            Data.AddNewValue("highscore", (int) Gamecontroller.instance.score);
        }
        // Each stored value is passed to AddNewValue only when the run equals or exceeds it, cast
        // down to a whole number.
        if (Gamecontroller.instance.distance >= Data.GetValue("met"))
        {
            Data.AddNewValue("met", (int) Gamecontroller.instance.distance);
        }
        if (Gamecontroller.instance.score >= Data.GetValue("scoreQuest"))
        {
            Data.AddNewValue("scoreQuest", (int) Gamecontroller.instance.score);
        }
        if (Gamecontroller.instance.distance >= Data.GetValue("metQuest"))
        {
            Data.AddNewValue("metQuest", (int) Gamecontroller.instance.distance);
        }
        // Shows base coins and the level bonus apart: 250 coins at level 10 reads "250 +25", and
        // both are added to the balance.
        txtCoin.text = Gamecontroller.instance.coin.ToString("N0") + " +" +
                       (Gamecontroller.instance.coin*Player.hero.BonusCoin()).ToString("N0");
        txtDistance.text = Gamecontroller.instance.distance.ToString("N0") + " M";
        // Divides out 1 + 0.02 per level: at level 10 a run score of 1200 gives a base of 1000 and
        // a bonus of 200.
        score = Gamecontroller.instance.score/Player.hero.Score();
        bonus = Gamecontroller.instance.score - score;
        // Only the bonus is rounded here: 230 coins at level 10 add 230 + 23 = 253.
        Data.AddValue("coin", Gamecontroller.instance.coin + Mathf.RoundToInt(Gamecontroller.instance.coin*Player.hero.BonusCoin()));
        hero.sprite = ListSkeletonData.instance.spriteHero;
        txtPercent.text = mission.PercenMission().ToString("P0");
        // Challenge rewards apply only while countmet is below 50000 and countmettime plus 43200
        // is later than TimeCurrent; every branch adds this run's distance to countmet, so the
        // window eventually closes.
        if (Data.GetValue("countmet") < 50000 && Data.GetValue("countmettime") + 43200 > ExtensionMethods.TimeCurrent())
        {
            // Without an itemChallenges key, a challenge run falls to the 1000-coin branch.
            if (Gamecontroller.instance.challenges && Gamecontroller.instance.itemChallenges != string.Empty)
            {
                ExtensionMethods.PlayClip(SoundManager.instance.congration);
                UiControler.instance.panelChallenges.SetActive(true);
                // SkinHero.CheckItem only tests HasKey on a skin key plus slot number, as
                // Hero.RandomSeek returns, so writing this key marks that slot collected.
                PlayerPrefs.SetInt(Gamecontroller.instance.itemChallenges, 1);
                int id = Gamecontroller.instance.ItemIndex(Gamecontroller.instance.itemChallenges);
                Data.AddValue("countmet", (int)Gamecontroller.instance.distance);
                // Child 2 holds the reward image and child 4 its caption; reordering the panel's
                // children breaks both lookups.
                UiControler.instance.panelChallenges.transform.GetChild(2)
                    .GetComponent<Image>()
                    .sprite = ListSkeletonData.instance.spriteItem[id];
                string s = "you own ";
                // Twelve ids per hero, six per part: id 19 gives 19 / 12 = 1, Luff, and 19 % 6 =
                // 1, boots, reading you own Luff boots; quotients above 2 also name Saiyan.
                switch (id/12)
                {
                    case 0:
                        s += "Spider ninja ";
                        break;
                    case 1:
                        s += "Luff ";
                        break;
                    case 2:
                        s += "Saiyan ";
                        break;
                    default:
                        s += "Saiyan ";
                        break;
                }
                switch (id%6)
                {
                    case 0:
                        s += "trousers";
                        break;
                    case 1:
                        s += "boots";
                        break;
                    case 2:
                        s += "gloves";
                        break;
                    case 3:
                        s += "shirt";
                        break;
                    case 4:
                        s += "bell";
                        break;
                    case 5:
                        s += "medal";
                        break;
                    default:
                        s += "trousers";
                        break;
                }

                UiControler.instance.panelChallenges.transform.GetChild(4)
                    .GetComponent<Text>()
                    .text = s;
            }
            else if (Gamecontroller.instance.challenges)
            {
                ExtensionMethods.PlayClip(SoundManager.instance.congration);
                UiControler.instance.panelChallenges.SetActive(true);
                Data.AddValue("coin", 1000);
                Data.AddValue("countmet", (int)Gamecontroller.instance.distance);
                UiControler.instance.panelChallenges.transform.GetChild(2)
                    .GetComponent<Image>()
                    .sprite = spriteGif[4];
                UiControler.instance.panelChallenges.transform.GetChild(4)
                    .GetComponent<Text>()
                    .text = "You own 1000coin";
            }
            else
            {
                Data.AddValue("countmet", (int)Gamecontroller.instance.distance);
            }

        }
    }

    /// <summary>
    /// Range(0, 100) yields 0 to 99: 0-19 sets one Player flag at 5 percent each, 20-69 adds 100 to
    /// 500 coins in bands of ten, 70-99 adds 1 to 3 gems. Example: 37 lands in 30-39 and adds 200
    /// coins.
    /// </summary>
    void RandomGif()
    {
        UiControler.instance.panelGif.SetActive(true);
        int rd = UnityEngine.Random.Range(0, 100);
        // Flag branches set only the icon, leaving the amount label under it as it was.
        if (rd < 5)
        {
            Player.boost = true;
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[0];
        }
        else if (rd < 10)
        {
            Player.magnet = true;
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[1];
        }
        else if (rd < 15)
        {
            Player.shield = true;
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[2];
        }
        else if (rd < 20)
        {
            Player.power = true;
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[3];
        }
        else if (rd < 30)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[4];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "100";
            Data.AddValue("coin", 100);
        }
        else if (rd < 40)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[4];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "200";
            Data.AddValue("coin", 200);
        }
        else if (rd < 50)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[4];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "300";
            Data.AddValue("coin", 300);
        }
        else if (rd < 60)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[4];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "400";
            Data.AddValue("coin", 400);
        }
        else if (rd < 70)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[4];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "500";
            Data.AddValue("coin", 500);
        }
        else if (rd < 80)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[5];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "1";
            Data.AddValue("gem", 1);
        }
        else if (rd < 90)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[5];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "2";
            Data.AddValue("gem", 2);
        }
        else if (rd < 100)
        {
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = spriteGif[5];
            UiControler.instance.panelGif.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "3";
            Data.AddValue("gem", 3);
        }
    }

    public void CallLeaderBoard()
    {
        // Only raises a static request on GameCenterController; nothing opens here.
        GameCenterController.CallLeaderBoard = true;
        ExtensionMethods.PlayClip(SoundManager.instance.button);
    }

    public void PanelMission()
    {
        Application.LoadLevel(0);
        UIStart.mission = true;
        ExtensionMethods.PlayClip(SoundManager.instance.button);
    }

    void Update()
    {
        // Waiting for the challenge panel to close shows that reward first; clearing the flag
        // before RandomGif grants the gift once.
        if (Gamecontroller.instance.collectGif && !UiControler.instance.panelChallenges.activeSelf)
        {
            ExtensionMethods.PlayClip(SoundManager.instance.congration);
            Gamecontroller.instance.collectGif = false;
            RandomGif();
            UiControler.instance.panelGif.transform.GetChild(1).GetComponent<Animator>().SetTrigger("star");
        }

        // Time.time counts from application start, so counting begins after its first half second.
        if (Time.time > 0.5f && !UiControler.instance.panelChallenges.activeSelf && !UiControler.instance.panelGif.activeSelf)
        {
            // Lerp closes a Time.deltaTime fraction of the gap to a target a tenth of score above
            // the total, so the count crosses the total instead of slowing forever: base 1000 and
            // bonus 200 aim at 1300 and stop at 1200.
            scoreSmooth = Mathf.Lerp(scoreSmooth, score + bonus + score/10, Time.deltaTime);
            if (scoreSmooth >= (score + bonus))
            {
                // A total of 0 clamps on the first frame because scoreSmooth starts at 0.
                scoreSmooth = (score + bonus);
                txtScore.text = scoreSmooth.ToString("N0");
                // At level 0 the bonus is 0 and txtBonus keeps its previous text.
                if (bonus > 0)
                    txtBonus.text = bonus.ToString("N0");
                if (SoundManager.instance.scoreup.isPlaying)
                {
                    SoundManager.instance.scoreup.Stop();
                }
            }
            else
            {
                if (!SoundManager.instance.scoreup.isPlaying)
                {
                    ExtensionMethods.PlayClip(SoundManager.instance.scoreup);
                }
                // Below the base the bonus label stays blank; past it the label shows the excess,
                // so base and bonus fill in turn.
                if (scoreSmooth > score)
                {
                    txtBonus.text = (scoreSmooth - score).ToString("N0");
                    txtScore.text = scoreSmooth.ToString("N0");
                    if (scoreSmooth > highscore)
                    {
                        // After newscore is activated this check blocks the sound, so it plays
                        // once.
                        if (!SoundManager.instance.newscore.isPlaying && !newscore.activeSelf)
                        {
                            ExtensionMethods.PlayClip(SoundManager.instance.newscore);
                        }
                        newscore.SetActive(true);
                    }
                }
                else
                {
                    txtBonus.text = string.Empty;
                    txtScore.text = scoreSmooth.ToString("N0");
                    if (scoreSmooth > highscore)
                    {
                        if (!SoundManager.instance.newscore.isPlaying && !newscore.activeSelf)
                        {
                            ExtensionMethods.PlayClip(SoundManager.instance.newscore);
                        }
                        newscore.SetActive(true);
                    }
                }

            }
        }
    }
}
