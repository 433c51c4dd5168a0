/*
 * Loads the real game scene once in this test process and calls its components directly, for
 * behaviour that no command reaches. LoadedScene is a class fixture, so every SceneTests test
 * shares one scene and one prefs folder, and state left by one test is still there for the next.
 * Time moves only through Engine.Run, so each test steps the scene forward by the seconds it needs
 * before checking.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Builds the scene in this process once, for what no command reaches.</summary>
public class LoadedScene
{
    /// <summary>
    /// A new folder for the fixture; it is made current below so that playerprefs.txt is written
    /// there.
    /// </summary>
    public readonly string Folder = Player.NewFolder();

    public LoadedScene()
    {
        Directory.SetCurrentDirectory(Folder);
        // Points HTTP at port 1 of the local machine, so web calls from the scene go there instead
        // of outside.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
        SceneManager.AddScene("Game", GameScene.Build);
        SceneManager.LoadScene("Game");
        // Runs a single frame, so the scene has stepped once before any test reads it.
        Engine.Run(Time.deltaTime);
    }
}

public class SceneTests : IClassFixture<LoadedScene>
{
    readonly LoadedScene scene;

    public SceneTests(LoadedScene scene) => this.scene = scene;

    [Fact]
    public void SteeringSetsTheDirectionAndTheFirstStraightPlaysATrack()
    {
        GameManager manager = GameManager.Instance;
        AudioSource music = SoundController.Instance.sourceMusic;
        manager.TurnLeft();
        // Left sets 1, right sets 2 and straight sets 0.
        Assert.Equal(1, manager.carDirect);
        manager.TurnRight();
        Assert.Equal(2, manager.carDirect);
        manager.GoStraight();
        Assert.Equal(0, manager.carDirect);
        Assert.Contains(music.clip.name, new[] { "InGame1", "InGame2" });
        // After the clip is cleared, going straight again leaves it null, so only the first
        // straight starts a track.
        music.clip = null;
        manager.GoStraight();
        Assert.Null(music.clip);
    }

    [Fact]
    public void QuittingWithResetAllWipesEverySavedValue()
    {
        // A second of play writes stored values to playerprefs.txt.
        Engine.Run(1);
        Assert.NotEmpty(File.ReadAllLines(Path.Combine(scene.Folder, "playerprefs.txt")));
        // With isResetAll set, quitting leaves the file empty.
        GameManager.Instance.isResetAll = true;
        Engine.Quit();
        Assert.Empty(File.ReadAllLines(Path.Combine(scene.Folder, "playerprefs.txt")));
    }

    [Fact]
    public void ADeadParticleEffectGoesBackToItsPool()
    {
        var effect = new GameObject("HitEffect");
        effect.SetActive(false);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<AutoDespawnParticle>();
        GameObject copy = SmartPool.Instance.Spawn(effect, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        copy.GetComponent<ParticleSystem>().Play();
        // The copy is still active at 0.9 s and inactive by 1.1 s, so the despawn returns it to
        // the pool by deactivating it, not destroying it.
        Engine.Run(0.9f);
        Assert.True(copy.activeSelf);
        Engine.Run(0.2f);
        Assert.False(copy.activeSelf);
    }

    [Fact]
    public void MovedCoinTextsLandOnTheirCounter()
    {
        HomeHandler home = HomeHandler.Instance;
        ShopHandler shop = ShopHandler.Instance;
        // Three coin texts start moving, two toward the home coin counter and one toward the
        // shop's; 1.1 s gives each time to arrive.
        home.MoveCoinText(home.textCoin[0], null);
        home.MoveCoinTextHome(home.txtVideoCoin, null);
        shop.MoveCoinTextShop(shop.MoveAdsText, null);
        Engine.Run(1.1f);
        foreach (var (text, counter) in new[] { (home.textCoin[0], home.coinPos), (home.txtVideoCoin, home.coinPos), (shop.MoveAdsText.transform, shop.coinPos) })
        {
            // Positions are compared to 3 decimal places.
            Assert.Equal(counter.position.x, text.position.x, 3);
            Assert.Equal(counter.position.y, text.position.y, 3);
        }
    }
}
