/*
 * Checks the game's rules without running a scene. It covers counters and day tracking kept in
 * PlayerPrefs through Data, time helpers, mission and quest progress, hero upgrade prices and
 * stats, skin pieces and outfits, the sprite index for challenge rewards, and the level gates on
 * enemy picks. Each test reads back through the same keys the game code writes, so a renamed key
 * breaks a test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Fresh
{
    /// <summary>
    /// Local date as a number, year times 10000 plus month times 100 plus day; CheckNewDay is
    /// expected to store exactly this under "day".
    /// </summary>
    static int Today => int.Parse(DateTime.Now.ToString("yyyyMMdd"));

    [Fact]
    public void DataCountsValuesAndDays()
    {
        // A key never written reads as 0, and AddValue accumulates: 0 + 5 - 2 = 3, while
        // AddNewValue overwrites.
        Assert.Equal(0, Data.GetValue("coin"));
        Data.AddValue("coin", 5);
        Data.AddValue("coin", -2);
        Assert.Equal(3, Data.GetValue("coin"));
        Data.AddNewValue("coin", 9);
        Assert.Equal(9, Data.GetValue("coin"));

        // CheckNewDay returns 1 when no day was stored yet, 0 on the same day and 2 once the
        // stored day differs from today; CheckNewData is true only until "day" exists.
        Assert.True(Data.CheckNewData());
        Assert.False(PlayerPrefs.HasKey("day"));
        Assert.Equal(1, Data.CheckNewDay());
        Assert.Equal(Today, Data.GetValue("day"));
        Assert.False(Data.CheckNewData());
        Assert.Equal(0, Data.CheckNewDay());
        Data.AddNewValue("day", 20000101);
        Assert.Equal(2, Data.CheckNewDay());
    }

    [Fact]
    public void TimeIsCountedFromTheYearAndPrintedAsClock()
    {
        var now = DateTime.Now;
        // TimeCurrent counts seconds since January 1 of the current year; two seconds of slack
        // allow for a clock tick between the two reads.
        Assert.InRange(ExtensionMethods.TimeCurrent() - (now - new DateTime(now.Year, 1, 1)).TotalSeconds, -2, 2);
        // Seconds print as a zero-padded clock, 43200 = 12 h, 3665 = 1 h 1 min 5 s.
        Assert.Equal("12:00:00", ExtensionMethods.Tostring(43200));
        Assert.Equal("01:01:05", ExtensionMethods.Tostring(3665));
    }

    /// <summary>
    /// Indexes 0 to 3 of this list are what the "mission1".."mission3" values point at.
    /// </summary>
    static List<Quest> Quests() => new List<Quest>
    {
        new Quest { type = TypeQuest.killVenom, amount = 3, reward = 100 },
        new Quest { type = TypeQuest.score, amount = 1000, reward = 200 },
        new Quest { type = TypeQuest.met, amount = 500, reward = 300 },
        new Quest { type = TypeQuest.useshield, amount = 2, reward = 400 },
    };

    [Fact]
    public void MissionPicksThreeDifferentAndCountsTheDone()
    {
        var mission = Script<Mission>();
        mission.listMission = Quests();
        Data.AddNewValue("scoreQuest", 50);
        mission.NewMission();
        var picked = new[] { "mission1", "mission2", "mission3" }.Select(Data.GetValue).ToList();
        Assert.Equal(3, picked.Distinct().Count());
        Assert.All(picked, i => Assert.InRange(i, 0, 3));
        // NewMission clears the score progress set above, so a fresh set starts at 0 done.
        Assert.Equal(0, Data.GetValue("scoreQuest"));
        Assert.Equal(0f, mission.PercenMission());

        Data.AddNewValue("mission1", 1);
        Data.AddNewValue("mission2", 2);
        Data.AddNewValue("mission3", 3);
        Data.AddNewValue("highscore", 5000);
        // mission1 points at the score quest (amount 1000); highscore 5000 does not complete it,
        // only scoreQuest reaching 1000 does. metQuest 499 stays one short of mission2's 500, so 1
        // of 3 is done.
        Assert.False(mission.CheckMission("mission1"));
        Data.AddNewValue("scoreQuest", 1000);
        Data.AddNewValue("metQuest", 499);
        Assert.True(mission.CheckMission("mission1"));
        Assert.Equal(1 / 3f, mission.PercenMission());
    }

    [Fact]
    public void HeroPricesLevelsAndStats()
    {
        // A level of 0 prices the first upgrade at the constructor's 16000; later prices come from
        // the level: 500 at level 1 and 874 at level 5.
        var hero = new Hero("Luff", "luffy", 3, 16000, new SkinHero("luffy1", "Luffy_", "B", true));
        Assert.Equal(0, hero.level);
        Assert.Equal(16000, hero.GetPriceUpgrade());
        Assert.Equal(1, hero.GetHealth());
        hero.Upgrade();
        // Upgrade persists the level under the hero's key, which the constructor reads back, as
        // the rebuilt hero at the end of the test shows with level 6.
        Assert.Equal(1, PlayerPrefs.GetInt("luffy"));
        Assert.Equal(500, hero.GetPriceUpgrade());
        Assert.Equal(2, hero.GetHealth());
        for (int i = 0; i < 4; i++) hero.Upgrade();
        Assert.Equal(874, hero.GetPriceUpgrade());
        Assert.Equal(6, hero.TimeVenomPower());
        hero.Upgrade();
        Assert.Equal(7, hero.TimeVenomPower());
        Assert.Equal(1.12f, hero.Score(), 3);
        Assert.Equal(6, new Hero("Luff", "luffy", 3, 0, hero.listSkin).level);
    }

    [Fact]
    public void SkinPiecesMakeTheOutfitAndItsPrice()
    {
        // The second skin is an outfit made of pieces whose keys are "spider2" plus a piece digit.
        var hero = new Hero("Spider", "spider", 32, 0,
            new SkinHero("spider1", "Spider_", "B", true), new SkinHero("spider2", "Spider_1", "B1", false));
        var outfit = hero.listSkin[1];
        Assert.Equal(120, outfit.GetPrice());
        Assert.Equal(1, hero.Status(2));
        PlayerPrefs.SetInt("spider20", 1);
        PlayerPrefs.SetInt("spider23", 1);
        // Owning pieces 0 and 3 gives 2 collected, and the price falls from 120 to 80.
        Assert.Equal(2, outfit.ItemCollect());
        Assert.Equal(80, outfit.GetPrice());
        // Seeking an owned piece yields an empty string; piece 1 is still missing, so it yields
        // its key.
        Assert.Equal(string.Empty, outfit.GetItemRandomSeek(0));
        Assert.Equal("spider21", outfit.GetItemRandomSeek(1));
        Assert.StartsWith("spider2", hero.RandomSeek());
        outfit.BuySet();
        Assert.True(outfit.CheckActive());
        // With the outfit bought, no hero piece is left to seek.
        Assert.Equal(string.Empty, hero.RandomSeek());
        hero.SetSkin(9);
        Assert.Equal(3, hero.Status(2));
        Assert.Equal("Spider_1", PlayerPrefs.GetString("spiderlast"));
        // The last chosen skin is saved under "spiderlast" by name, so a rebuilt hero selects the
        // same outfit object.
        Assert.Same(outfit, new Hero("Spider", "spider", 32, 0, hero.listSkin).GetSkin());
        Assert.Equal(0, hero.Status(3));
    }

    [Fact]
    public void QuestCompletesClaimsOnceAndFills()
    {
        var quest = Quests()[0];
        Assert.Equal("0/3", quest.GetAmount());
        Data.AddValue("venom", 2);
        // Progress reads the "venom" counter: 2 of 3 fills two thirds, and 3 completes it.
        Assert.False(quest.Complete());
        Assert.Equal(2 / 3f, quest.FillAmount());
        Data.AddValue("venom", 1);
        Assert.True(quest.Complete());
        Assert.True(quest.Bonus());
        quest.Claim();
        // Claim uses up the bonus once; the quest stays complete.
        Assert.False(quest.Bonus());
        Assert.True(quest.Complete());
        Assert.Equal("scoreQuest", Quests()[1].GetKeyMission());
        Assert.Equal("highscore", Quests()[1].GetKey());
    }

    [Fact]
    public void ChallengeNamesMapToSpriteIndexes()
    {
        var gc = Script<Gamecontroller>();
        Assert.Equal(0, gc.ItemIndex("spider20"));
        // Piece names map to reward sprite indexes; an unknown prefix such as "santa" gives 0, the
        // same as "spider20".
        Assert.Equal(11, gc.ItemIndex("spider35"));
        Assert.Equal(19, gc.ItemIndex("luffy31"));
        Assert.Equal(35, gc.ItemIndex("songoku35"));
        Assert.Equal(0, gc.ItemIndex("santa20"));
    }

    [Fact]
    public void EnemyPicksFollowTheLevelGates()
    {
        var gc = Script<Gamecontroller>();
        gc.enemy = new GameObject[22];
        // RandomEnemy is private, so it is called by reflection; 600 draws per level make it very
        // likely that every allowed index shows up.
        var pick = typeof(Gamecontroller).GetMethod("RandomEnemy", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        HashSet<int> Picks(int level)
        {
            Gamecontroller.level = level;
            return Enumerable.Range(0, 600).Select(_ => (int)pick.Invoke(gc, null)).ToHashSet();
        }
        // These indexes must not be drawn at any tested level.
        int[] never = { 8, 9, 12, 13 };
        var first = Picks(1);
        Assert.Empty(first.Intersect(never.Concat(new[] { 2, 3, 14, 15, 16, 17, 18, 19, 20, 21 })));
        var fourth = Picks(4);
        // At level 4 each of 2, 3 and 14 to 17 must be drawn, while 18 to 21 stay locked until
        // later levels, 20 by level 7 and 18 by level 10.
        Assert.Superset(new HashSet<int> { 2, 3, 14, 15, 16, 17 }, fourth);
        Assert.Empty(fourth.Intersect(never.Concat(new[] { 18, 19, 20, 21 })));
        Assert.Contains(20, Picks(7));
        var tenth = Picks(10);
        Assert.Contains(18, tenth);
        Assert.Empty(tenth.Intersect(never));
    }
}
