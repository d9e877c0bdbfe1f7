/*
 * Builds the four heroes as shared static instances, each with a display name, a PlayerPrefs key,
 * a maximum level, an unlock price and skins whose first entry is the default.
 */
using UnityEngine;

public class Character
{
    /// <summary>
    /// Each Hero constructor reads the saved level and last skin, so these fields load stored
    /// progress the first time Character is used.
    /// </summary>
    public static Hero spider = new Hero("Spider Ninja", "spider", 32, 0,
        new SkinHero("spider1", "Spider_", "BonusSpider_", true),
        new SkinHero("spider2", "Spider_1", "BonusSpider_1", false),
        new SkinHero("spider3", "Spider_2", "BonusSpider_2", false));

    public static Hero luffy = new Hero("Luff", "luffy", 40, 16000,
        new SkinHero("luffy1", "Luffy_", "BonusSpider_", true),
        new SkinHero("luffy2", "Luffy_1", "BonusSpider_1", false),
        new SkinHero("luffy3", "Luffy_2", "BonusSpider_2", false));

    public static Hero songoku = new Hero("Saiyan", "songoku", 48, 35000,
        new SkinHero("songoku1", "Goku_", "BonusSpider_", true),
        new SkinHero("songoku2", "Goku_1", "BonusSpider_1", false),
        new SkinHero("songoku3", "Goku_2", "BonusSpider_2", false));

    public static Hero santa = new Hero("Santa", "santa", 40, 25000,
        new SkinHero("santa1", "default", "BonusSpider_", true));

    /// <summary>
    /// A missing key is written as 0 before returning, so the entry exists afterwards;
    /// Hero.GetLevel does the same.
    /// </summary>
    private int GetLevel(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 0);
            return 0;
        }
        return PlayerPrefs.GetInt(key);
    }
}
