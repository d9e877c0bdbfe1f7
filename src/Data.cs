using System;
using UnityEngine;

/// <summary>
/// Saved counters and the day rules. "day" holds the last day seen as yyyymmdd.
/// </summary>
public static class Data
{
    public static int GetValue(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void AddValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, GetValue(key) + value);
    }

    public static void AddNewValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    static int Today()
    {
        DateTime now = DateTime.Now;
        return now.Year * 10000 + now.Month * 100 + now.Day;
    }

    /// <summary>True when today is not the saved day, the first launch too. Saves nothing.</summary>
    public static bool CheckNewData()
    {
        return GetValue("day") != Today();
    }

    /// <summary>On a new day saves it and counts it, returning the count; else 0.</summary>
    public static int CheckNewDay()
    {
        if (!CheckNewData())
            return 0;
        AddNewValue("day", Today());
        AddValue("countDay", 1);
        return GetValue("countDay");
    }
}
