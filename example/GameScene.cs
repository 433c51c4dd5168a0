/*
 * Builds the Game scene in code: manager scripts on root objects, an inactive Prefabs holder of
 * templates, eight spawn points, an empty Cars root, and a Canvas whose Home, GamePlay, Shop,
 * Settings and Notice panels carry handler scripts. Each handler's public fields are pointed at
 * the objects made beside it. Build only creates and wires: the engine calls it with waking held
 * back, so every field is filled before any Awake or OnEnable, and the active roots are woken
 * afterwards in creation order. Make, Add, Label and With are small helpers that keep each
 * object's creation and setup in one expression.
 */
using Assets.SimpleAndroidNotifications;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the scene file "Game" would hold: its objects and their inspector values, and no logic.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        Add<AdsManager>("AdsManager").With(a => { a.testId = true; a.unityAdsAndroid = "1486550"; });
        Add<EZ_PoolManager>("EZ_PoolManager");
        Add<SmartPool>("SmartPool");
        // Both sources sit on one object, and GetComponents lists them in the order added, so look
        // prints the effect volume before the music volume.
        var sound = Add<SoundController>("SoundController");
        sound.soureEffect = sound.gameObject.AddComponent<AudioSource>();
        sound.sourceMusic = sound.gameObject.AddComponent<AudioSource>();
        // These clips carry only a name, which AudioSource.Play prints.
        sound.inGame1 = new AudioClip { name = "InGame1" };
        sound.inGame2 = new AudioClip { name = "InGame2" };
        Add<ComboController>("ComboController").comboCount = 1;
        Add<Analytic>("Analytic");
        Add<GoogleService>("GoogleService").leaderboardId = "leaderboard_high_score";
        Add<SendNotification>("SendNotification");

        // Inactive, so nothing beneath it wakes or updates, but each template's own flag stays
        // true, so a copy made under an active parent is woken at once.
        Transform prefabs = Make("Prefabs", null, false).transform;
        GameObject car1 = Make("Car1", prefabs), car2 = Make("Car2", prefabs);
        // Car1's body has three lives and Car2's has two, and both are named Body, so a lookup by
        // name alone cannot tell them apart.
        Add<PlayerPhysicController>("Body", car1.transform).life = 3;
        Add<PlayerPhysicController>("Body", car2.transform).life = 2;
        GameObject popup = Make("ScorePopup", prefabs);
        popup.AddComponent<Text>();
        popup.AddComponent<AutoDestroyWarning>();
        Transform[] spawnPoints = new Transform[8];
        Transform spawns = Make("SpawnPoints").transform;
        // With runs its lambda at once, so each point takes its own i: x goes from -35 at Spawn0
        // to 35 at Spawn7 in steps of 10, all at y = 40.
        for (int i = 0; i < 8; i++)
            spawnPoints[i] = Make("Spawn" + i, spawns).transform.With(t => t.localPosition = new Vector3(i * 10 - 35, 40, 0));
        Transform cars = Make("Cars").transform;

        Transform canvas = Make("Canvas").transform;
        canvas.gameObject.AddComponent<Canvas>();
        Transform home = Make("Home", canvas).transform;
        var homeHandler = home.gameObject.AddComponent<HomeHandler>();
        homeHandler.GiftCar = Make("GiftCar", home);
        homeHandler.GiftCoin = Make("GiftCoin", home, false);
        homeHandler.dailyReward = Make("DailyReward", home, false);
        homeHandler.checkArr = new GameObject[7];
        // Check1 to Check7 sit inactive under DailyReward, so checkArr[i] holds Check(i + 1).
        for (int i = 0; i < 7; i++) homeHandler.checkArr[i] = Make("Check" + (i + 1), homeHandler.dailyReward.transform, false);
        homeHandler.coinPos = Make("CoinPos", home).transform.With(t => t.localPosition = new Vector3(-300, 600, 0));
        homeHandler.textCoin = new[] { Label("CoinFly", home, "+20").transform };
        homeHandler.videoAdsButon = Make("VideoButton", home).AddComponent<Button>();
        homeHandler.StayAdsText = Label("StayAdsText", homeHandler.videoAdsButon.transform, "Free");
        homeHandler.MoveAdsText = Label("MoveAdsText", homeHandler.videoAdsButon.transform, "+5");
        // Not a separate object: it is the same transform as the +5 label above.
        homeHandler.txtVideoCoin = homeHandler.MoveAdsText.transform;

        Transform play = Make("GamePlay", canvas).transform;
        var gamePlay = play.gameObject.AddComponent<GamePlayHandler>();
        gamePlay.txtCoin = Label("Coin", play, "0");
        gamePlay.txtScore = Label("Score", play, "0");
        gamePlay.txtScore.gameObject.SetActive(false);
        gamePlay.timeShield = Label("ShieldTime", play, "");
        gamePlay.combo = Make("Combo", play, false);
        // Made active but placed under the inactive Combo, so it shows only once Combo does.
        gamePlay.txtCombo = Label("ComboCount", gamePlay.combo.transform, "1");
        gamePlay.comboBar = Make("ComboBar", play, false);
        gamePlay.playerArr = new[] { car1, car2 };
        gamePlay.gamePlay = cars;
        gamePlay.lifeParent = Make("Lives", play, false).transform;
        gamePlay.prb_Life = Make("Life", prefabs);
        gamePlay.prbTxtScore = popup;
        gamePlay.poolParent = Make("Popups", play).transform;
        gamePlay.retrieve = Make("Retrieve", play, false);
        gamePlay.imgRetrieve = gamePlay.retrieve.AddComponent<Image>();
        gamePlay.timeRetrieve = 5;
        gamePlay.gameOver = Make("GameOver", play, false);
        // Added under the hidden GameOver object, so the handler stays unawoken until GameOver
        // becomes active.
        var gameOver = gamePlay.gameOver.AddComponent<GameOverHandler>();
        gameOver.fireworks = Make("Fireworks", gameOver.transform).AddComponent<ParticleSystem>();
        gameOver.highScore = Label("HighScore", gameOver.transform, "0");

        Transform shop = Make("Shop", canvas).transform;
        var shopHandler = shop.gameObject.AddComponent<ShopHandler>();
        shopHandler.txtCoin = Label("ShopCoin", shop, "0");
        shopHandler.MoveAdsText = Label("ShopMoveAdsText", shop, "+5");
        shopHandler.coinPos = Make("ShopCoinPos", shop).transform.With(t => t.localPosition = new Vector3(-300, 600, 0));

        Transform settings = Make("Settings", canvas, false).transform;
        var setting = settings.gameObject.AddComponent<SettingHandler>();
        // Each setting pair starts with On hidden and Off shown.
        setting.soundOn = Make("SoundOn", settings, false);
        setting.soundOff = Make("SoundOff", settings);
        setting.musicOn = Make("MusicOn", settings, false);
        setting.musicOff = Make("MusicOff", settings);
        setting.vibrateOn = Make("VibrateOn", settings, false);
        setting.vibrateOff = Make("VibrateOff", settings);
        setting.joyStick = Make("JoyStick", canvas, false);

        var notice = Add<NoticeHandler>("Notice", canvas);
        notice.notice = Label("NoticeText", notice.transform, "The video could not be shown").gameObject;
        notice.notice.SetActive(false);

        // Created last, so on load its Awake and OnEnable follow those of every other active
        // script built here.
        var manager = Add<GameManager>("GameManager");
        manager.spawn_Pos = spawnPoints;
        manager.prb_Cop = Make("Cop", prefabs).transform;
        manager.prb_Cop2 = Make("Cop2", prefabs).transform;
        manager.prb_Coin = Make("Coin", prefabs).transform;
        manager.prb_Shield = Make("Shield", prefabs).transform;
        manager.prb_Obstacle = Make("Obstacle", prefabs).transform;
        manager.canvas = canvas.GetComponent<Canvas>();
        manager.scoreUnit = 10;
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Text Label(string name, Transform parent, string text) => Make(name, parent).AddComponent<Text>().With(t => t.text = text);

    /// <summary>
    /// Runs set on the object at once and hands back the same object, so setup fits inside one
    /// expression.
    /// </summary>
    static T With<T>(this T o, System.Action<T> set)
    {
        set(o);
        return o;
    }
}
