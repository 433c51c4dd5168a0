/*
 * Checks the rules that play depends on by running scripted games and counting what the output
 * shows. Several tests call Play more than once on the same Player, so stored coins and high
 * scores carry from one run into the next, as they would across app starts. Each assertion is
 * traced back to a count of commands in the script, such as ten points per score update or a
 * payout of twenty coins.
 */
using System.Linq;
using Xunit;
using static Player;

/// <summary>The rules and branches that play rests on, played through the example.</summary>
public class RuleTests
{
    /// <summary>
    /// Three hits take all the lives and bring up the retrieve offer.
    /// </summary>
    const string Die = "PlayerPhysicController.Hit; PlayerPhysicController.Hit; PlayerPhysicController.Hit";

    [Fact]
    public void RemindersOnlyOnTheFirstStartWhileCoinsAndHighScoreStay()
    {
        var player = new Player();
        // First start: 2 coins and 30 points, then game over pays 20 for the first high score.
        player.Play("GameManager.UpdateCoin; GameManager.UpdateCoin; " + Times(3, "GameManager.UpdateScore") + "; GamePlayHandler.Btn_Exit; wait 1");
        string second = player.Play("look; GamePlayHandler.Btn_Exit; look");
        // The second Play on the same Player sets no reminders, yet it still shows the 22 coins
        // and the 30 high score from the first.
        Assert.DoesNotContain("Notification in", second);
        Assert.Equal(1, Count(Looks(second)[0], "Coin \"22\""));
        Assert.Equal(1, Count(Looks(second)[1], "HighScore \"30\""));
    }

    [Fact]
    public void SecondCopsComeFrom500PointsOneMorePerFurther500()
    {
        // 48 score updates leave the score short of 500 and two more reach it; after 50 more there
        // is still one second cop, and a second one appears only after a cop is destroyed and the
        // road refills.
        var looks = Looks(new Player().Play("GamePlayHandler.Btn_Play; wait 3.1; " + Times(48, "GameManager.UpdateScore") + "; look; "
            + Times(2, "GameManager.UpdateScore") + "; look; " + Times(50, "GameManager.UpdateScore") + "; look; GameManager.DestroyCop2 Cop2(Clone); wait 0.1; look"));
        Assert.Equal(new[] { 0, 1, 1, 2 }, looks.Select(look => Count(look, "Cop2(Clone)")));
    }

    [Fact]
    public void CoinMilestonesLogOnceEachAndCoinsAfterDeathAddNothing()
    {
        // Logging 210 coins logs both the 100 and the 200 milestone once, and logging 1 afterwards
        // logs neither again.
        string output = new Player().Play("Analytic.FireBaseLogCoin 210; Analytic.FireBaseLogCoin 1; GamePlayHandler.Btn_Play; GameManager.UpdateCoin; "
            + Die + "; GameManager.UpdateCoin; look");
        Assert.Equal(1, Count(output, "Firebase: event 100 coin"));
        Assert.Equal(1, Count(output, "Firebase: event 200 coin"));
        // The coin picked up after dying is not added, so the counter stays at 1.
        Assert.Equal(1, Count(Looks(output)[0], "Coin \"1\""));
    }

    [Fact]
    public void HighScoreTiePaysAndPostsNothingAndTheCountUpStepFollowsTheScore()
    {
        var player = new Player();
        // Three runs on one Player: 30 points, the same 30 again, then 250.
        string first = player.Play(Times(3, "GameManager.UpdateScore") + "; GamePlayHandler.Btn_Exit; wait 1");
        string tie = player.Play(Times(3, "GameManager.UpdateScore") + "; GamePlayHandler.Btn_Exit; wait 1");
        // The tie pays nothing, so the coins stay at the 20 from the first run.
        Assert.Equal(20, player.Pref("Coin"));
        string higher = player.Play(Times(25, "GameManager.UpdateScore") + "; GamePlayHandler.Btn_Exit; wait 1");
        // The lone "5" in the first run and the lone "7" in the higher run are the count-up steps,
        // which change with the score.
        Assert.Equal(1, Count(first, "5"));
        Assert.DoesNotContain("post score", tie);
        Assert.DoesNotContain("particles play", tie);
        Assert.Equal(1, Count(higher, "7"));
        // The higher score pays another 20, making 40, and replaces the high score with 250.
        Assert.Equal(40, player.Pref("Coin"));
        Assert.Equal(250, player.Pref("HighScore"));
    }

    [Fact]
    public void RetrieveCountdownEndsTheGameOnce()
    {
        // Left alone for 8 s, the retrieve countdown ends the game; GameOver and the score post
        // each happen once.
        string output = new Player().Play("GamePlayHandler.Btn_Play; " + Die + "; wait 8; look");
        Assert.Equal(1, Count(Looks(output)[0], "GameOver"));
        Assert.Equal(1, Count(output, "post score fail"));
    }

    [Fact]
    public void InterstitialShowsOnTheThirdCountAndLoadsAgain()
    {
        string output = new Player().Play("GamePlayHandler.Btn_Exit; look; GamePlayHandler.Btn_Exit");
        string[] lines = output.Split('\n');
        int shown = System.Array.IndexOf(lines, "AdMob: interstitial shown");
        // The interstitial is shown only after the look's GameManager line, that is, on the second
        // exit.
        Assert.True(shown > System.Array.IndexOf(lines, "GameManager"));
        Assert.Equal(1, Count(output, "AdMob: interstitial shown"));
        // Straight after it is shown, it is destroyed and then loaded again.
        Assert.Equal("AdMob: interstitial destroyed", lines[shown + 1]);
        Assert.StartsWith("AdMob: interstitial loaded", lines[shown + 2]);
    }

    [Fact]
    public void UnityAdsSkippedPaysNothingAndFailedShowsTheNoticeAndResumes()
    {
        var player = new Player();
        // A skipped Unity ad pays no coins.
        player.Play("AdsManager.ShowVideo; HomeHandler.Btn_Ads; wait 2", unityAds: "Skipped");
        Assert.Equal(0, player.Pref("Coin"));
        // A failed Unity ad during Retrieve shows the notice and still resumes the run with the
        // car back.
        string failed = player.Play("GamePlayHandler.Btn_Play; " + Die + "; wait 2.1; AdsManager.ShowUnityAd; look", unityAds: "Failed");
        var look = Looks(failed)[0];
        Assert.Equal(1, Count(look, "NoticeText \"The video could not be shown\""));
        Assert.Equal(1, Count(look, "Car1(Clone)"));
        Assert.DoesNotContain(look, l => l.Contains("Retrieve"));
    }
}
