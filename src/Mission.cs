/*
 * Draws three distinct quest indexes, saves them as mission1 to mission3 and zeroes scoreQuest and
 * metQuest; CheckMission compares the chosen quest's counter with its amount, and PercenMission
 * counts how many are done.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Three missions drawn from listMission; "mission1".."mission3" hold their indexes.
/// </summary>
public class Mission : MonoBehaviour
{
    public List<Quest> listMission;

    public void NewMission()
    {
        List<int> free = new List<int>();
        for (int i = 0; i < listMission.Count; i++)
            free.Add(i);
        // Removing each drawn index keeps the three distinct, so listMission needs at least three
        // quests.
        for (int m = 1; m <= 3; m++)
        {
            int k = Random.Range(0, free.Count);
            Data.AddNewValue("mission" + m, free[k]);
            free.RemoveAt(k);
        }
        Data.AddNewValue("scoreQuest", 0);
        Data.AddNewValue("metQuest", 0);
    }

    public bool CheckMission(string name)
    {
        Quest quest = listMission[Data.GetValue(name)];
        return Data.GetValue(quest.GetKeyMission()) >= quest.amount;
    }

    public float PercenMission()
    {
        int done = 0;
        for (int m = 1; m <= 3; m++)
        {
            if (CheckMission("mission" + m))
                done++;
        }
        // Two missions done gives 2 / 3f, about 0.67.
        return done / 3f;
    }
}
