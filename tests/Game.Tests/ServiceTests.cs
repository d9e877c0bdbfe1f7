/*
 * Checks the ads, attribution, analytics, leaderboard and achievement services along with the
 * reward flow they feed. It covers video rewards and their notices, the promotion panel, what each
 * service has done after launch, achievements reported once, and when interstitials show. Most
 * checks read static flags, counters or the captured log output after driving the menus by button
 * name.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class ServiceTests : Fresh
{
    [Fact]
    public void VideosGiveTheirRewardsWithANotice()
    {
        // An old stored day makes this launch a new day, so the daily bonus panel opens.
        PlayerPrefs.SetInt("day", 20000101);
        Launch();
        Click("Play");
        bool gem = Active("EarnGem");
        // Exactly one of the two earn buttons is shown; the other reward is then called directly
        // so both are checked.
        Assert.NotEqual(gem, Active("EarnCoin"));
        Click(gem ? "EarnGem" : "EarnCoin");
        Host.Step();
        if (!gem) UIStart.instance.CallEarnGem(); else UIStart.instance.CallEarnCoin();
        Host.Step();
        // One gem reward gives 2 gems and one coin reward 500 on top of 100; afterwards all video
        // request flags are cleared.
        Assert.Equal(2, Data.GetValue("gem"));
        Assert.Equal(100 + 500, Data.GetValue("coin"));
        Assert.False(VideoAds.isCallEarnGem || VideoAds.isCallEarnCoin || VideoAds.callVideoAds);
        Click("BonusVideo");
        Host.Step();
        // The bonus video adds 1000 coins, posts its notice and closes the daily bonus panel.
        Assert.Equal(1600, Data.GetValue("coin"));
        Assert.Equal("You got 1000 coins!", Text("PanelNotice/Message"));
        Assert.False(Active("PanelDailyBonus"));
    }

    [Fact]
    public void PromotionShowsOnTheFirstMenuAfterGameplay()
    {
        Launch();
        Assert.True(Active("PanelLocalAds"));
        Click("FatHero");
        Click("SheepEvo");
        Click("TomCat");
        // Each promotion button logs one open of a store page link, three in all.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(output.ToString(), @"\[open\] https://play.google.com/store/apps/details\?id=").Count);
        Click("Play");
        Assert.False(Active("PanelLocalAds"));
        Application.LoadLevel(0);
        Host.Wait(0.1f);
        // Reloading the menu scene does not bring the panel back.
        Assert.False(Active("PanelLocalAds"));
    }

    /// <summary>
    /// Reads a private instance field by name; a field that does not exist leaves GetField with
    /// null and ends in an exception.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    [Fact]
    public void ServicesStartAtLaunch()
    {
        Launch();
        var ads = StartAppInit.instance;
        // At launch the banner is loaded but not shown, and the interstitial is loaded.
        Assert.True(Field<BannerView>(ads, "bannerView").isLoaded);
        Assert.False(Field<BannerView>(ads, "bannerView").isShown);
        Assert.True(Field<InterstitialAd>(ads, "interstitial").isLoaded);
        Assert.Equal("YOUR_APP_ID", AppsFlyer.appId);
        Assert.NotNull(AppsFlyer.devKey);
        string log = output.ToString();
        // The attribution callbacks log conversion data and the device id; the analytics session
        // start and leaderboard opening are logged the same way.
        Assert.Contains("AppsFlyerTrackerCallbacks:: got conversion data = {\"launches\":2}", log);
        Assert.Contains("AppsFlyerId = " + AppsFlyer.getAppsFlyerId(), log);
        Assert.Contains("[analytics] session started", log);
        Assert.True(GameCenterController.isLogin);
        Click("Play");
        Click("Leaderboard");
        Host.Step();
        Assert.Contains("[leaderboard]", output.ToString());
    }

    [Fact]
    public void AchievementsAreReportedOnceWhenReached()
    {
        Data.AddNewValue("venom", 10);
        Launch();
        Host.Wait(3);
        // The list must match exactly, so reaching 5000 m later adds one report without repeating
        // "venom10".
        Assert.Equal(new[] { "venom10" }, Social.achievements);
        Data.AddNewValue("met", 5000);
        Host.Wait(2);
        Assert.Equal(new[] { "venom10", "met5000" }, Social.achievements);
    }

    /// <summary>
    /// Plays a short run, ends it and shows the results for 100 m and 100 score.
    /// </summary>
    static void RunToResults()
    {
        Click("StartBtn2");
        Host.Wait(2);
        gc.EndGame();
        DieWith(100, 100, 0);
        Host.Step();
    }

    [Fact]
    public void InterstitialSkipsTheFirstTwoOfAFirstLaunchAndNeverWithRemoveAds()
    {
        PlayerPrefs.SetInt("tutorial", 1);
        Launch();
        Click("Play");
        Click("CloseDaily");
        RunToResults();
        Click("Menu");
        RunToResults();
        // On a first launch the first two results screens show no interstitial, and the third
        // shows one.
        Assert.Equal(0, InterstitialAd.shown);
        Click("Menu");
        RunToResults();
        Assert.Equal(1, InterstitialAd.shown);

        Host.Reset();
        // Gameplay flags are cleared with the host reset so the second launch starts without the
        // earlier runs.
        LoadingController.emuGameplay = LoadingController.emuGameplayEnd = false;
        PlayerPrefs.SetInt("removeads", 1);
        Launch();
        RunToResults();
        // With "removeads" set the count stays at the 1 from before.
        Assert.Equal(1, InterstitialAd.shown);
    }
}
