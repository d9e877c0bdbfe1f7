/*
 * Plays whole runs frame by frame through the host loop and checks the observable results. It
 * covers lane jumps, camera climb, spawns and level-ups, the tutorial pauses, pickups and
 * power-ups, kills and combo transformations, damage with revive, and the results screens with
 * records, challenge rewards and gifts. Tests steer the scene by placing prefabs at the hero,
 * jumping and clicking buttons by name, then wait on a condition or a fixed time and assert. Many
 * checks depend on the order of frames, so a Host.Step is needed after each placement before state
 * is read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Fresh
{
    [Fact]
    public void RunClimbsJumpsSpawnsAndLevelsUp()
    {
        // Four seconds per stage lets the test reach levels 3 and 4 within its time limits.
        GameSetting.timePerStage = 4;
        StartRun(spawns: true);
        // High health and gift counter keep the run alive and bring a gift spawn close.
        player.health = 1000;
        gc.countGif = 700;
        Assert.Equal(PlayerPos.isLeft, player.playerPos);
        Assert.Equal(-2.3f, player.transform.position.x, 2);
        Jump();
        Assert.Equal(PlayerPos.flyRight, player.playerPos);
        Host.Wait(0.1f);
        // A jump pressed while already flying is ignored; the hero keeps flying right until
        // landing on the right wall at x 2.3.
        Jump();
        Assert.Equal(PlayerPos.flyRight, player.playerPos);
        WaitFor(() => player.playerPos == PlayerPos.isRight, 1);
        Assert.Equal(2.3f, player.transform.position.x, 2);
        float y = MainCamera.posCamera.y;
        Host.Wait(1);
        // The camera climbs about 5 units in one second at the start speed.
        Assert.Equal(5, MainCamera.posCamera.y - y, 0);
        Assert.True(gc.score > 0);

        WaitFor(() => gc.distance >= 500, 15);
        // One more frame lets the distance label catch up with the value.
        Host.Step();
        Assert.Matches("^50[0-9] m$", Text("Distance/Text"));
        WaitFor(() => Object.FindObjectsOfType<Transform>().Any(t => t.name == "Gift(Clone)"), 10);
        Assert.NotEmpty(gc.listEnemy);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("Coins"));
        WaitFor(() => Gamecontroller.level == 3, 30);
        // Level 3 raises speed to 5.48.
        Assert.Equal(5.48f, Gamecontroller.speed, 2);
        WaitFor(() => Active("Loading"), 15);
        WaitFor(() => Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("CoinsRow")) >= 4, 15);
        WaitFor(() => Gamecontroller.level == 4, 20);
        // From level 4 the first background shows the "stage1" sprite, and effect 2 replaces
        // effect 1.
        Assert.Equal("stage1", GameObject.Find("Background1").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Active("Background effect 2"));
        Assert.False(Active("Background effect 1"));
        Assert.True(gc.distance >= 1000);
    }

    [Fact]
    public void TutorialPausesForFiveEnemiesAndEndsInVenomForm()
    {
        Launch();
        Click("Play");
        Click("CloseDaily");
        Click("StartBtn2");
        int pauses = 0;
        // Stops when the tutorial key is saved or after 30 simulated seconds.
        for (float t = 0; t < 30 && !PlayerPrefs.HasKey("tutorial"); t += Host.frameTime)
        {
            Host.Step();
            // Only frames where the tutorial prompt is up are checked: time is frozen until a jump
            // resumes it, and the first child of "Tutorial" shows from the third pause on.
            if (!player.objTutorial.activeSelf) continue;
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(pauses >= 2, GameObject.Find("Tutorial").transform.GetChild(0).gameObject.activeSelf);
            pauses++;
            Jump();
            Assert.Equal(1, Time.timeScale);
        }
        Host.Wait(1);
        // Five pauses match five enemies; the venom count of 3 puts the hero in venom form.
        Assert.Equal(5, pauses);
        Assert.Equal(3, Data.GetValue("venom"));
        Assert.True(player.isBonus);
        Assert.Equal(Bonus.venom, player.bonus);
    }

    [Fact]
    public void PickupsGiveCoinsMagnetShieldBoostAndGift()
    {
        PlayerPrefs.SetInt("doublecoin", 1);
        StartRun();
        var coins = gc.objCoin;
        AtHero(coins[1].transform.GetChild(0).gameObject);
        AtHero(coins[3].transform.GetChild(0).gameObject);
        AtHero(coins[6].transform.GetChild(0).gameObject);
        Host.Step();
        // Coins 1, 3 and 6 are worth 1, 2 and 3 and are doubled by "doublecoin" to 12, while
        // "collectcoin" counts the undoubled 6.
        Assert.Equal((1 + 2 + 3) * 2, gc.coin);
        Assert.Equal(6, Data.GetValue("collectcoin"));

        AtHero(gc.magnet);
        AtHero(gc.shield);
        AtHero(gc.item);
        Host.Step();
        Assert.True(player.isMagnet && player.isShield && gc.collectGif);
        Assert.Equal(1, Data.GetValue("usemagnet"));

        // An enemy placed ahead on the right lane must be gone by the end of the boost.
        var enemy = (GameObject)Object.Instantiate(gc.enemy[4], new Vector3(2.3f, 30), Quaternion.identity);
        gc.listEnemy.Add(enemy);
        AtHero(gc.boost);
        Host.Step();
        Assert.True(player.isBoost);
        // Boost doubles time scale and hero height; both return to 1 when it ends.
        Assert.Equal(2, Time.timeScale);
        Host.Wait(1);
        Assert.Equal(2, player.transform.localScale.y, 1);
        WaitFor(() => !player.isBoost, 10);
        Assert.True(enemy == null);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, player.transform.localScale.y, 2);
    }

    [Fact]
    public void KillsInMidAirOrWithShieldAndThreeInARowTransform()
    {
        StartRun();
        player.health = 3;
        // Hitting an enemy in mid-air kills it, counts "obs" and adds about 400 score; a hit while
        // standing costs one health instead.
        Jump();
        float score = gc.score;
        AtHero(gc.enemy[0]);
        Host.Step();
        Assert.Equal(1, Data.GetValue("obs"));
        Assert.InRange(gc.score - score, 400, 410);
        WaitFor(() => player.playerPos == PlayerPos.isRight, 1);
        AtHero(gc.enemy[0]);
        Host.Step();
        Assert.Equal(2, player.health);
        // Waiting past the two-second grace after a hit makes the next contacts count again.
        Host.Wait(2.1f);
        Jump();
        AtHero(gc.enemy[6]);
        AtHero(gc.enemy[6]);
        AtHero(gc.enemy[2]);
        Host.Step();
        // The bonus follows the kind of enemy just killed, but the form starts only on the third
        // kill of that kind in a row: 2, 2, 2 after 6, 6.
        Assert.Equal(Bonus.goblin, player.bonus);
        Assert.False(player.isBonus);
        AtHero(gc.enemy[2]);
        AtHero(gc.enemy[2]);
        Host.Step();
        Assert.True(player.isBonus);
        Assert.True(player.GetComponent<Animator>().GetBool("BonusGoblin"));
        var enemy = (GameObject)Object.Instantiate(gc.enemy[4], new Vector3(2.3f, 60), Quaternion.identity);
        gc.listEnemy.Add(enemy);
        WaitFor(() => !player.isBonus, 15);
        // While in goblin form an enemy ahead is destroyed, and the use is counted in
        // "goblinpower".
        Assert.True(enemy == null);
        Assert.Equal(1, Data.GetValue("goblinpower"));

        WaitFor(() => player.playerPos == PlayerPos.isLeft || player.playerPos == PlayerPos.isRight, 2);
        // With a shield, standing contacts kill instead of hurting, so three kills of enemy 16
        // give electro form at unchanged health.
        AtHero(gc.shield);
        Host.Step();
        AtHero(gc.enemy[16]);
        AtHero(gc.enemy[16]);
        AtHero(gc.enemy[16]);
        Host.Step();
        Assert.Equal(Bonus.electro, player.bonus);
        Assert.True(GameObject.Find("Electro") != null);
        Assert.Equal(2, player.health);
        // A target four units above the hero must be destroyed by the electro effect within three
        // seconds.
        var target = (GameObject)Object.Instantiate(gc.enemy[4], player.transform.position + new Vector3(0, 4), Quaternion.identity);
        gc.listEnemy.Add(target);
        WaitFor(() => target == null, 3);
        WaitFor(() => !player.isBonus, 10);
        Assert.Null(GameObject.Find("Electro"));
    }

    [Fact]
    public void HitsCostHealthDeathOffersRevive()
    {
        StartRun();
        player.health = 2;
        AtHero(gc.enemy[4]);
        Host.Step();
        Assert.Equal(1, player.health);
        AtHero(gc.enemy[4]);
        Host.Step();
        // A second hit at once is absorbed by the grace period; after it, the hit at 1 health
        // kills.
        Assert.Equal(1, player.health);
        Host.Wait(2.1f);
        AtHero(gc.enemy[4]);
        Host.Step();
        Assert.True(player.isDie);
        WaitFor(() => Active("PanelRevive"), 5);
        Click("Revive");
        Assert.False(Active("PanelRevive"));
        Assert.False(player.isDie);
        // Revive restores 1 health and is counted in "revivehero".
        Assert.Equal(1, player.health);
        Assert.Equal(1, Data.GetValue("revivehero"));
        Host.Wait(1);
        AtHero(gc.enemy[4]);
        Host.Step();
        WaitFor(() => Active("PanelRevive"), 5);
        // Declining the second revive goes straight to the game over panel.
        Click("EndGame");
        Assert.False(Active("PanelRevive"));
        Assert.True(Active("PanelGameOver"));
    }

    [Fact]
    public void ResultsSaveRecordsGrantChallengeAndGiftAndGoBack()
    {
        // Level 10 Spider, rank 5 and a travel counter 1000 short of 50000 set up a new record, a
        // rank change and the distance challenge in one result.
        PlayerPrefs.SetInt("spider", 10);
        PlayerPrefs.SetInt("rank", 5);
        PlayerPrefs.SetInt("countmettime", ExtensionMethods.TimeCurrent() - 100);
        PlayerPrefs.SetInt("countmet", 49000);
        // Rebuilt so the hero reads the level stored above.
        Character.spider = new Hero("Spider Ninja", "spider", 32, 0, Character.spider.listSkin);
        StartRun();
        gc.collectGif = true;
        // Arguments are distance, score and coins: 1500 m, 1200 and 250.
        DieWith(1500, 1200, 250);
        Assert.Equal("250 +25", Text("PanelGameOver/Coin"));
        Assert.Equal("1,500 M", Text("PanelGameOver/Distance"));
        // The label shows 25 bonus coins on top of 250; the balance gains 275 over the 100 it had.
        Assert.Equal(275, Data.GetValue("coin") - 100);
        Assert.Equal(1200, Data.GetValue("highscore"));
        Assert.Equal(1500, Data.GetValue("met"));
        Assert.Equal(1200, Data.GetValue("scoreQuest"));
        Assert.Equal(1, Data.GetValue("beatscore"));
        // 49000 + 1500 = 50500 crosses 50000, so one Spider outfit piece is granted and the
        // challenge panel names it.
        Assert.Equal(50500, Data.GetValue("countmet"));
        Assert.True(Active("PanelChallenges"));
        Assert.StartsWith("you own Spider ninja ", Text("PanelChallenges/Text"));
        Assert.Equal(1, Character.spider.listSkin.Skip(1).Sum(s => s.ItemCollect()));
        Assert.Equal("1", Text("PanelGameOver/Rank"));
        Social.LoadScores("highscore", scores => Assert.Equal(1200, scores.Single().value));
        Assert.True(Active("PanelNewRank"));
        // Beating the only other score makes the rank 1, shows the new-rank panel and saves it.
        Assert.Equal(1, PlayerPrefs.GetInt("rank"));
        Click("CloseChallenge");
        // Closing the challenge opens the gift panel, as collectGif was set before the run.
        Assert.True(Active("PanelGif"));
        Click("CloseGif");
        // Eight seconds let the animated score and bonus labels reach their final values.
        Host.Wait(8);
        Assert.Equal("1,200", Text("PanelGameOver/Score"));
        Assert.Equal("200", Text("PanelGameOver/Bonus"));
        Assert.True(Active("NewBest"));
        Click("PanelMission");
        Host.Step();
        Assert.True(Active("PanelQuest"));

        // With both outfits owned, crossing the counter again pays 1000 coins instead of a piece.
        Character.spider.listSkin[1].BuySet();
        Character.spider.listSkin[2].BuySet();
        PlayerPrefs.SetInt("countmet", 49000);
        Click("CloseQuest");
        Click("StartBtn2");
        Host.Wait(2);
        gc.EndGame();
        int coins = Data.GetValue("coin");
        DieWith(1500, 10, 0);
        Assert.Equal("You own 1000coin", Text("PanelChallenges/Text"));
        Assert.Equal(coins + 1000, Data.GetValue("coin"));
        Assert.False(Active("NewBest"));
        Click("CloseChallenge");
        Click("Menu");
        Assert.NotNull(Object.FindObjectOfType<UIStart>());
    }
}
