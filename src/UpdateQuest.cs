/*
 * Builds the quest list and records claims. Quest reads its progress from PlayerPrefs under
 * GetKey, is complete once that count reaches amount, and records being claimed under a separate
 * key that adds the suffix claim. UpdateQuest.Start instantiates one row per quest and grows the
 * panel for it. A completed quest's row shows its reward button, greyed out and disabled if the
 * reward was already claimed. An unfinished quest's row shows a progress bar and a count. Start
 * writes each completed row's index into ClaimQuest.n, and Claim(n) uses that same index into both
 * listQuest and listObj.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


[System.Serializable]
public class Quest
{

    public TypeQuest type;
    public int amount;
    public int reward;
    public int skip;
    int count;

    /// <summary>
    /// A missing key counts as zero progress.
    /// </summary>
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
    /// Progress equal to amount is complete, so 5 of 5 returns true and 4 of 5 returns false.
    /// </summary>
    public bool Complete()
    {
        int value = Count();

        if (value < amount)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Marks the quest claimed under its own key, apart from the count that Complete and
    /// FillAmount read.
    /// </summary>
    public void Claim()
    {
        var key = GetKey() + "claim";
        PlayerPrefs.SetInt(key, 1);
    }

    /// <summary>
    /// True until the quest is claimed.
    /// </summary>
    public bool Bonus()
    {
        var key = GetKey() + "claim";

        return !PlayerPrefs.HasKey(key);
    }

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

    /// <summary>
    /// Same mapping as GetKey, except that score and met use scoreQuest and metQuest. Unlisted
    /// types give an empty string.
    /// </summary>
    public string GetKeyMission()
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
                key = "scoreQuest";
                break;
            case TypeQuest.met:
                key = "metQuest";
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


    /// <summary>
    /// The ratio is not clamped, so 7 of 5 gives 1.4. Start calls this only for unfinished quests,
    /// where it stays below 1.
    /// </summary>
    public float FillAmount()
    {
        int value = Count();
        return (float)value / amount;
    }

    /// <summary>
    /// For example, 3 of 10 reads "3/10".
    /// </summary>
    public string GetAmount()
    {
        int value = Count();
        return value + "/" + amount;
    }

}


public class UpdateQuest : MonoBehaviour
{
    public List<Quest> listQuest;
    public List<GameObject> listObj;
    public GameObject obj;
    public Transform panelQuest;
    int count;

    int venom;
    int goblin;
    int electro;
    int obs;
    int jump;
    int score;
    void Start()
    {
        // count caches the list size, so rows are built only for the quests present when Start
        // runs.
        count = listQuest.Count;
        for (int i = 0; i < count; i++)
        {
            // The panel grows 154 units in height per row, so four quests add 616.
            panelQuest.GetComponent<RectTransform>().sizeDelta += 154f * Vector2.up;
            listObj.Add(Instantiate(obj) as GameObject);
            Debug.Log(panelQuest.name);
            listObj[i].transform.SetParent(panelQuest, false);
            // Child 2 holds the progress bar and its count text, and child 3 is the claim button
            // whose first child shows the reward.
            if (listQuest[i].Complete())
            {
                listObj[i].transform.GetChild(2).gameObject.SetActive(false);
                listObj[i].transform.GetChild(3).GetChild(0).GetComponent<Text>().text = listQuest[i].reward.ToString();
                listObj[i].GetComponent<ClaimQuest>().n = i;
                // Bonus is false once the claim flag exists, so an already claimed quest reloads
                // greyed out with its button disabled.
                if (!listQuest[i].Bonus())
                {
                    listObj[i].GetComponent<Image>().color = Color.grey;
                    listObj[i].transform.GetChild(3).GetComponent<Button>().interactable = false;
                }
            }
            else
            {
                listObj[i].transform.GetChild(3).gameObject.SetActive(false);
                listObj[i].transform.GetChild(2).GetComponent<Image>().fillAmount = listQuest[i].FillAmount();
                listObj[i].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = listQuest[i].GetAmount();
            }

        }
    }

    /// <summary>
    /// Pays the reward in coins, then greys the row and disables its button so it cannot be pressed
    /// again. Bonus is not checked here.
    /// </summary>
    public void Claim(int n)
    {
        Data.AddValue("coin", listQuest[n].reward);
        listObj[n].GetComponent<Image>().color = Color.grey;
        listObj[n].transform.GetChild(3).GetComponent<Button>().interactable = false;
        listQuest[n].Claim();
    }

    /// <summary>
    /// Returns 0 for a missing key instead of PlayerPrefs' own default.
    /// </summary>
    int GetKey(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(key);
    }

}
