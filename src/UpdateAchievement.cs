/*
 * Reports platform achievements once tracked totals reach their targets. Each Achivement maps its
 * TypeQuest to a stat key through GetKey. UpdateAchievement polls every second, starting three
 * seconds after Start, and while GameCenterController.isLogin is true it compares each unreported
 * entry's amount with Data.GetValue of that key. A reached entry is reported at 100 percent
 * through Social.ReportProgress. Only a successful report writes achievement plus the list index
 * into PlayerPrefs and logs an analytics event, so a failed report is tried again on a later poll.
 * Reordering listAchievement shifts which stored flag belongs to which entry.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Achivement
{

    public string name;
    public string id;
    public TypeQuest type;
    public int amount;
    int count;

    int Count()
    {
        var key = GetKey();

        if (!PlayerPrefs.HasKey(key))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(key);


    }


    /// <summary>
    /// The score type maps to highscore, and any type not listed here gives an empty key.
    /// </summary>
    public string GetKey()
    {
        string key = string.Empty;

        switch (type)
        {
            case TypeQuest.killElectro:
                key = "electro";
                break;
            case TypeQuest.killVenom:
                key = "venom";
                break;
            case TypeQuest.killGoblin:
                key = "goblin";
                break;
            case TypeQuest.destroyObstacles:
                key = "obs";
                break;
            case TypeQuest.score:
                key = "highscore";
                break;
            case TypeQuest.met:
                key = "met";
                break;

            case TypeQuest.collectcoin:
                key = "collectcoin";
                break;

            case TypeQuest.beatscore:
                key = "beatscore";
                break;

            case TypeQuest.useboost:
                key = "useboost";
                break;

            case TypeQuest.usemagnet:
                key = "usemagnet";
                break;

            case TypeQuest.useshield:
                key = "useshield";
                break;

            case TypeQuest.revivehero:
                key = "revivehero";
                break;

            case TypeQuest.upgradehero:
                key = "upgradehero";
                break;

            case TypeQuest.electropower:
                key = "electropower";
                break;

            case TypeQuest.venompower:
                key = "venompower";
                break;

            case TypeQuest.goblinpower:
                key = "goblinpower";
                break;
        }

        return key;
    }
}
public class UpdateAchievement : MonoBehaviour
{

    public List<Achivement> listAchievement;
    public GameObject message;

    void Start()
    {
        InvokeRepeating("Check", 3f, 1f);
    }

    void Check()
    {
        if (GameCenterController.isLogin)
        {
            for (int i = 0; i < listAchievement.Count; i++)
            {
                if (!PlayerPrefs.HasKey("achievement" + i))
                {
                    // The target counts as reached when the value equals it, so amount 10 is met
                    // once the stat reaches 10.
                    if (listAchievement[i].amount <= Data.GetValue(listAchievement[i].GetKey()))
                    {
                        // i is copied so that each callback, which may run after the loop has
                        // moved on, records the index it was issued for.
                        int index = i;
                        Social.ReportProgress(listAchievement[index].id, 100, (bool success) =>
                        {
                            if (success)
                            {
                                PlayerPrefs.SetInt("achievement" + index, 1);
                                GoogleAnalyticsV4.instance.LogEvent("achievement", listAchievement[index].GetKey() + listAchievement[index].amount, Data.GetValue("countDay").ToString(), 1);
                            }

                        });
                    }
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
