/*
 * Drives the game through Player, whose Play takes a semicolon-separated script of commands, waits
 * in seconds and look snapshots, and returns the output that the tests search. Looks splits that
 * output so that looks[i] holds the i-th look in the script, which lets a test compare the screen
 * before and after a step. A test that needs stored values calls Save before Play, and Pref reads
 * the stored values back afterwards. Most tests start from a new Player, so nothing carries over
 * between them.
 */
using System.Linq;
using Xunit;
using static Player;

/// <summary>What a player does, each played through the example as a player would.</summary>
public class PlayTests
{
    [Fact]
    public void LaunchBuildsTheSavedCarAndStartsTheServices()
    {
        // Seeds the stored values before the first Play, so the launch reads a chosen car id of 1
        // and 7 coins.
        var player = new Player();
        player.Save("currentID=1; Coin=7");
        // The first look comes before Btn_Play, so looks[0] is the home screen and looks[1] is the
        // run four seconds later.
        string output = player.Play("look; wait 4; GamePlayHandler.Btn_Play; look");
        var looks = Looks(output);
        foreach (string line in new[] { "AdMob: banner shown", "AdMob: interstitial loaded", "AdMob: video loaded",
            "Unity Ads: initialised with 1486550", "Firebase: collection on", "Firebase: event TestPlayCar1", "Firebase: event TestUserPlay" })
            Assert.Contains(line, output);
        // Eight lines that start with the notification prefix mean eight reminders were set on
        // this first start.
        Assert.Equal(8, output.Split('\n').Count(l => l.StartsWith("Notification in ")));
        Assert.Equal(1, Count(looks[0], "Coin \"7\""));
        // The shop panel starts hidden.
        Assert.Equal(0, Count(looks[0], "Shop"));
        // The saved id 1 picks Car2(Clone) rather than Car1(Clone), and this run shows two Life
        // clones.
        Assert.Equal(1, Count(looks[1], "Car2(Clone)"));
        Assert.Equal(2, Count(looks[1], "Life(Clone)"));
    }

    [Fact]
    public void OnlineSignsInOnceAndOfflineGreysTheVideoButton()
    {
        // Online, the sign-in is logged once and the video button can be pressed.
        string online = new Player().Play("look", online: true);
        Assert.Equal(1, Count(online, "Logined"));
        Assert.Equal(1, Count(online, "VideoButton"));
        string offline = new Player().Play("look");
        Assert.DoesNotContain("Logined", offline);
        Assert.Equal(1, Count(offline, "VideoButton (can't be pressed)"));
        // Offline, the video button is marked as not pressable, and exactly two lines end with the
        // grey, half-transparent colour.
        Assert.Equal(2, offline.Split('\n').Count(l => l.EndsWith("colour 0.78,0.78,0.78,0.5")));
    }

    [Fact]
    public void PlayFillsTheRoadAfterThreeSecondsAndRefillsAFreedPlace()
    {
        // The looks fall at 2.9 s, at 4.0 s and right after one coin is destroyed, so the road is
        // still empty just before three seconds and filled just after.
        var looks = Looks(new Player().Play("GamePlayHandler.Btn_Play; wait 2.9; look; wait 1.1; look; GameManager.DestroyCoin Coin(Clone); look"));
        // Home is already hidden by the first look, 2.9 s after Btn_Play.
        Assert.Equal(0, Count(looks[0], "Home"));
        Assert.Equal(0, Count(looks[0], "Cop(Clone)"));
        Assert.Equal(1, Count(looks[1], "Score \"1\""));
        Assert.Equal(new[] { 4, 5, 2, 4 }, new[] { "Cop(Clone)", "Coin(Clone)", "Shield(Clone)", "Obstacle(Clone)" }.Select(n => Count(looks[1], n)));
        // The look right after the coin is destroyed has no wait before it, yet the count is back
        // at 5.
        Assert.Equal(5, Count(looks[2], "Coin(Clone)"));
    }

    [Fact]
    public void CoinsCountMilestonesOnceAndScorePopsUpFromThePool()
    {
        // Times repeats one command in the script, here 100 coin updates that end exactly on the
        // 100-coin milestone.
        string output = new Player().Play(Times(100, "GameManager.UpdateCoin") + "; look; GameManager.UpdateScore; look; wait 0.6; look; GameManager.UpdateScore");
        var looks = Looks(output);
        Assert.Equal(1, Count(looks[0], "Coin \"100\""));
        // The milestone event is logged only once across the 100 updates.
        Assert.Equal(1, Count(output, "Firebase: event 100 coin"));
        // A score update shows a "+ 10" popup, which is gone from the look 0.6 s later.
        Assert.Contains(looks[1], l => l.Trim().StartsWith("ScorePopup(Clone) \"+ 10\""));
        Assert.DoesNotContain(looks[2], l => l.Contains("ScorePopup"));
        // The second score update takes the hidden popup from the pool instead of making a new
        // one.
        Assert.Equal(1, Count(output, "Pool: reused ScorePopup(Clone)"));
    }

    [Fact]
    public void LastLifeOffersARetrieveThatAVideoUsesUp()
    {
        // Three hits use up all the lives; this string repeats the death after the video.
        const string hits = "PlayerPhysicController.Hit; PlayerPhysicController.Hit; PlayerPhysicController.Hit";
        var looks = Looks(new Player().Play("GamePlayHandler.Btn_Play; PlayerPhysicController.Hit; look; PlayerPhysicController.Hit; PlayerPhysicController.Hit; "
            + "wait 2.1; look; AdsManager.ShowVideo; look; " + hits + "; wait 2.1; look"));
        // One hit leaves two lives.
        Assert.Equal(2, Count(looks[0], "Life(Clone)"));
        Assert.Equal(0, Count(looks[1], "Car1(Clone)"));
        // At zero lives the car is removed, and 2.1 s later the Retrieve panel with its fill is
        // showing.
        Assert.Contains(looks[1], l => l.Trim().StartsWith("Retrieve fill"));
        // Watching the video brings the car back with three lives and closes Retrieve.
        Assert.Equal(1, Count(looks[2], "Car1(Clone)"));
        Assert.Equal(3, Count(looks[2], "Life(Clone)"));
        Assert.DoesNotContain(looks[2], l => l.Contains("Retrieve"));
        // The second death goes straight to GameOver, because a retrieve is not offered again once
        // a video has been used.
        Assert.Equal(1, Count(looks[3], "GameOver"));
        Assert.DoesNotContain(looks[3], l => l.Contains("Retrieve"));
    }

    [Fact]
    public void GameOverSavesAFirstHighScoreAndPaysTwenty()
    {
        var player = new Player();
        // Three coins and three score updates, giving 30 points, before exiting.
        string output = player.Play("GamePlayHandler.Btn_Play; " + Times(3, "GameManager.UpdateCoin") + "; "
            + Times(3, "GameManager.UpdateScore") + "; GamePlayHandler.Btn_Exit; wait 2; look");
        Assert.Equal(30, player.Pref("HighScore"));
        // 23 is the 3 coins picked up plus the 20 paid for the first high score.
        Assert.Equal(23, player.Pref("Coin"));
        Assert.Contains("Fireworks: particles play", output);
        // The game tries to post the score and prints that the post failed.
        Assert.Contains("post score fail", output);
        Assert.Equal(1, Count(Looks(output)[0], "HighScore \"30\""));
        Assert.Equal(1, Count(Looks(output)[0], "Coin \"23\""));
    }

    [Fact]
    public void ReplayKeepsProgressAndAVideoAfterItPaysFiveOnce()
    {
        var player = new Player();
        // One coin, exit to GameOver, replay, then a video for coins on home, all in one online
        // Play.
        string output = player.Play("GameManager.UpdateCoin; GamePlayHandler.Btn_Exit; GamePlayHandler.BtnReplay; wait 1; look; HomeHandler.Btn_Ads; wait 2", online: true);
        var look = Looks(output)[0];
        // Replaying does not sign in again.
        Assert.Equal(1, Count(output, "Logined"));
        // 21 is the one coin plus the 20 paid at game over, kept through the replay; the video
        // then adds 5, for 26.
        Assert.Equal(1, Count(look, "Coin \"21\""));
        Assert.Equal(1, Count(look, "Home"));
        Assert.Equal(0, Count(look, "GameOver"));
        Assert.Equal(1, player.Pref("FirstOpenApp"));
        Assert.Equal(26, player.Pref("Coin"));
    }

    [Fact]
    public void VideoForCoinsPaysOnHomeOrInTheShop()
    {
        var player = new Player();
        // The first video on home pays 5; with the shop open, the second one shows on the shop
        // counter as 10, which is also the stored total.
        string output = player.Play("HomeHandler.Btn_Ads; wait 2; look; Shop.SetActive true; HomeHandler.Btn_Ads; wait 2; look");
        var looks = Looks(output);
        Assert.Equal(1, Count(looks[0], "Coin \"5\""));
        Assert.Equal(1, Count(looks[1], "ShopCoin \"10\""));
        Assert.Equal(10, player.Pref("Coin"));
        Assert.Equal(3, Count(output, "Load ok"));
    }

    [Fact]
    public void UnityAdsFinishedResumesTheRunOrPaysTheCoins()
    {
        var player = new Player();
        // Three hits and 2.1 s bring up Retrieve, and the finished Unity ad resumes the run; the
        // second finished ad, reached through ShowVideo and Btn_Ads, pays 5 coins.
        string output = player.Play("GamePlayHandler.Btn_Play; PlayerPhysicController.Hit; PlayerPhysicController.Hit; PlayerPhysicController.Hit; wait 2.1; "
            + "AdsManager.ShowUnityAd; look; AdsManager.ShowVideo; HomeHandler.Btn_Ads; wait 2");
        var look = Looks(output)[0];
        Assert.Equal(2, Count(output, "Unity Ads: rewardedVideo Finished"));
        Assert.Equal(1, Count(look, "Car1(Clone)"));
        Assert.DoesNotContain(look, l => l.Contains("Retrieve"));
        Assert.Equal(5, player.Pref("Coin"));
    }

    [Fact]
    public void SettingsToggleTheirChoiceIconsAndVolumeFirstPressTurningOn()
    {
        var player = new Player();
        // Only sound is saved as on, so the first look shows SoundOn and MusicOff.
        player.Save("sound=1");
        // Each of the four toggles is pressed once, so each choice flips.
        string output = player.Play("SettingHandler.ShowSetting; look; SettingHandler.Sound; SettingHandler.Music; SettingHandler.Vibrate; "
            + "SettingHandler.Control; look; SettingHandler.HideSetting; look");
        var looks = Looks(output);
        Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { "SoundOn", "SoundOff", "MusicOn", "MusicOff" }.Select(n => Count(looks[0], n)));
        Assert.Equal(new[] { 0, 1, 1, 0, 1, 1 }, new[] { "SoundOn", "SoundOff", "MusicOn", "MusicOff", "VibrateOn", "JoyStick" }.Select(n => Count(looks[1], n)));
        // After the presses, the SoundController line shows one volume at 0 and one at 0.5.
        Assert.Equal(1, Count(looks[1], "SoundController volume 0 volume 0.5"));
        Assert.Equal(1, Count(output, "SoundController: play"));
        // Stored after the toggles: sound 0, music 1, vibrate 1 and control 1.
        Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { "sound", "music", "vibrate", "control" }.Select(player.Pref));
        Assert.Equal(0, Count(looks[2], "Settings"));
    }

    [Fact]
    public void HomeShowsItsPanelsAndOpensTheLinks()
    {
        // AddCheck 2 shows Check3, so the check index counts from zero.
        string output = new Player().Play("HomeHandler.ShowDailyReward; HomeHandler.AddCheck 2; look; HomeHandler.HideDailyReward; HomeHandler.HideCar; "
            + "HomeHandler.ShowGiftCoin; HomeHandler.MoveCoinText CoinFly; wait 1.1; look; HomeHandler.HideHome; look; HomeHandler.ShowHome; look; "
            + "GameOverHandler.Btn_Rate; GoogleService.ShowLeaderBoard");
        var looks = Looks(output);
        Assert.Equal(1, Count(looks[0], "Check3"));
        // After 1.1 s, the coin text moved by MoveCoinText is no longer in the look, and the car
        // and daily-reward panels stay hidden.
        Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { "DailyReward", "GiftCar", "GiftCoin", "CoinFly \"+20\"" }.Select(n => Count(looks[1], n)));
        Assert.Equal(0, Count(looks[2], "Home"));
        Assert.Equal(1, Count(looks[3], "Home"));
        // Rate and the leaderboard are checked only through the lines they print.
        Assert.Contains("Open URL market://details?id=", output);
        Assert.Contains("Play Games: leaderboard leaderboard_high_score shown", output);
    }

    [Fact]
    public void InRunUiShowsComboAndShieldTime()
    {
        // The combo count, combo bar and shield time are set and shown, then both combo parts are
        // hidden.
        var looks = Looks(new Player().Play("GamePlayHandler.ShowCombo; GamePlayHandler.UpdateCombo 3; GamePlayHandler.ShowComboBar; "
            + "GamePlayHandler.UpdateUIText 4.5; look; GamePlayHandler.HideCombo; GamePlayHandler.HideComboBar; look"));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "ComboCount \"3\"", "ComboBar", "ShieldTime \"4.5\"" }.Select(n => Count(looks[0], n)));
        Assert.Equal(new[] { 0, 0 }, new[] { "Combo", "ComboBar" }.Select(n => Count(looks[1], n)));
    }
}
