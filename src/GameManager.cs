/*
 * Drives a run as a singleton. It sets up ads and starting state, then spawns pooled cops, a
 * second cop type, coins, shields and obstacles each frame while playing, up to per-type caps,
 * once a 3 second delay has passed. Elapsed time is added to the score each frame. Every Spawn
 * method raises a live count and its matching Destroy method lowers it, so despawns must go
 * through those methods to keep the caps right. When the player object goes inactive, Wait2s
 * offers a video retrieve or ends the game. CheckHighScore and UpdateCoin save results and report
 * coin gains to Analytic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public bool isHome;
    public bool isPlaying;

    public Transform[] spawn_Pos;
    public Transform[] spawn_PosCop;

    public Transform prb_Cop2;
    public Transform prb_Cop;
    public Transform prb_Coin;
    public Transform prb_Shield;
    public Transform prb_Obstacle;

    public bool isCombo;
    /// <summary>
    /// 0 is straight, 1 is left and 2 is right, as set by GoStraight, TurnLeft and TurnRight.
    /// </summary>
    public int carDirect = 0;

    public ParticleSystem shieldEffect;
    public ParticleSystem getCoinEffect;
    public ParticleSystem getShieldEffect;

	List<int> intList = new List<int>();

    /// <summary>
    /// Holds elapsed seconds plus combo points. It is a float so that Update can add Time.deltaTime
    /// each frame.
    /// </summary>
    public ProtectedFloat score;
    /// <summary>
    /// Spendable coins, loaded from the Coin key in Start and written back by SaveCoin and
    /// CheckHighScore.
    /// </summary>
    public ProtectedInteger iCoin;

    public int scoreUnit;
    public bool isDie;
    public Canvas canvas;
    public Image comboBar;

    public int total_Current_cop_3;
    public int total_Current_cop_2;
    /// <summary>
    /// Cap for the second cop type. It starts at 1 and rises as the score passes multiples of 500;
    /// see SpawnCop2.
    /// </summary>
    public int now_cop_2;
    public int total_Current_cop;
    public int total_Current_coin;
    public int total_Current_shield;
    public int total_Current_obstacle;

    int random;
    float randomOffset;
    Quaternion spawn_Rotation;
    Transform coin;
    Transform shield;
    Transform obstacle;

    Vector3 coinPos;

    bool isInPlayMusic;


    /// <summary>
    /// isWait3s marks that the start-delay coroutine was launched, and isWait3sDone, set when it
    /// ends, gates all spawning.
    /// </summary>
    bool isWait3s;
    bool isWait3sDone;
    /// <summary>
    /// Makes Wait2s start once per death. GamePlayHandler.AfterRetrieve clears it so the next death
    /// is caught.
    /// </summary>
    public bool isWait2s;
    public Transform hitCarEffectParent;
    public GameObject prbHitCarEffect;

    /// <summary>
    /// When set, every PlayerPrefs key is wiped on quit, including coins and high score.
    /// </summary>
    public bool isResetAll;

    void OnApplicationQuit()
    {
        if (isResetAll)
            PlayerPrefs.DeleteAll();
    }

    private void Awake()
    {
        score = new ProtectedFloat(0);
        // A second GameManager destroys only its own component and leaves Instance on the first.
        if(Instance != null)
        {
            Destroy(this);

        }
        else
        {
            Instance = this;
        }
        // AdsManager.Instance must already be set when this Awake runs.
        AdsManager.Instance.LoadBanner();
    }
   

    private void Start()
    {
        Advertisement.Initialize(AdsManager.Instance.unityAds, true);
        AdsManager.Instance.ShowBanner();
        AdsManager.Instance.LoadFull();
        AdsManager.Instance.LoadVideo();

        ShopHandler.Instance.HideShop();
        isWait2s = false;
        isWait3s = false;
        isWait3sDone = false;
        iCoin.set(PlayerPrefs.GetInt("Coin"));
        isDie = false;
        score.set(0);
        isHome = true;
        carDirect = 0;
        isPlaying = false;
        isCombo = false;
        
        // Starting at one lets the first second-type cop spawn once the score reaches 500.
        now_cop_2 = 1;
        total_Current_cop_2 = 0;
        total_Current_cop = 0;
        total_Current_coin = 0;
        total_Current_shield = 0;
        total_Current_obstacle = 0;
        // Chosen once per scene load and shared by every cop spawned in it.
        spawn_Rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        isInPlayMusic = false;
        

    }

    private void Update()
    {
        if (EZ_PoolManager.Instance != null)
        {
            if (isPlaying)
            {
                // The first playing frame starts the 3 second grace period, and nothing spawns
                // until it ends.
                if (!isWait3s)
                {
                    StartCoroutine(Wait3s());
                    isWait3s = true;
                }
                if (isWait3sDone)
                {
                    // Each check spawns at most one object per frame, so a type that has dropped
                    // below its cap refills over several frames: 4 cops, 5 coins, 2 shields, 4
                    // obstacles.
                    if (total_Current_cop < 4)
                    {

                        this.SpawnCop(prb_Cop);
                    }
                    // This cop type appears only from score 500, limited to now_cop_2 and never
                    // more than 4 at once.
                    if (total_Current_cop_2 < 4 && total_Current_cop_2 < now_cop_2 && score.get() >= 500)
                    {

                        this.SpawnCop2(prb_Cop2);
                    }
                    if (total_Current_coin < 5)
                    {
                        this.SpawnCoin();
                    }
                    if (total_Current_shield < 2)
                    {
                        this.SpawnShield();
                    }
                    if (!Instance.isDie)
                    {
                        // While alive the score grows by one per second, on top of combo points
                        // from UpdateScore.
                        score.add(Time.deltaTime);
                        GamePlayHandler.Instance.UpdateUIScore(score.get());
                    }
                    if (total_Current_obstacle < 4)
                    {
                        this.SpawnObstacle();
                    }
                    
                }
                
            }
            
        }
        // Runs every frame whether or not the pool exists. A disabled player while playing counts
        // as a death.
        if (!GamePlayHandler.Instance.tempPlayer.activeInHierarchy)
        {
            if (!isWait2s && isPlaying)
            {
                StartCoroutine(Wait2s());
                isWait2s = true;
            }
        }
        
    }
    /// <summary>
    /// After two seconds, offers the video retrieve if it hasn't been used this run; otherwise
    /// calls Btn_Exit for game over.
    /// </summary>
    public IEnumerator Wait2s()
    {
        Debug.Log("Wait2s");
        yield return new WaitForSeconds(2);
        if (!GamePlayHandler.Instance.isShowVideoRetrieve)
        {
            GamePlayHandler.Instance.ShowRetrieve();
            Debug.Log("retrieve");

        }
        else
        {
            Debug.Log(GamePlayHandler.Instance.isShowVideoRetrieve);
            Debug.Log("retrieve");
            GamePlayHandler.Instance.Btn_Exit();
        }
    }
    IEnumerator Wait3s()
    {
        yield return new WaitForSeconds(3);
        isWait3sDone = true;
    }
    /// <summary>
    /// Spawns at spawn_Pos[0], then moves to one of the first eight spawn points, shifted by one
    /// random offset of up to 5 units applied to both x and y. spawn_Pos needs at least 8 entries.
    /// </summary>
    public void SpawnCop(Transform cop)
    {
        randomOffset = Random.Range(-5f, 5f);
        random = Random.Range(0, 8);
        cop = EZ_PoolManager.Spawn(cop, spawn_Pos[0].localPosition, spawn_Rotation);
        cop.localPosition = new Vector3(spawn_Pos[random].position.x + randomOffset, spawn_Pos[random].position.y + randomOffset, 0);
        total_Current_cop++;
    }
    public void SpawnCop2(Transform cop)
    {
        
        randomOffset = Random.Range(-5f, 5f);
        random = Random.Range(0, 8);
        cop = EZ_PoolManager.Spawn(cop, spawn_Pos[0].localPosition, spawn_Rotation);
        cop.localPosition = new Vector3(spawn_Pos[random].position.x + randomOffset, spawn_Pos[random].position.y + randomOffset, 0);

        // Raises the cap when the score reaches the next multiple of 500. At score 1000 with
        // now_cop_2 at 1, 1000/500 = 2 >= 2, so the cap becomes 2. It moves one step per spawn, so
        // a larger jump catches up over later spawns.
        if (score.get() / 500 >= now_cop_2 + 1 )
        {
            now_cop_2++;
        }
        total_Current_cop_2++;

    }
    public void SpawnCoin()
    {
        randomOffset = Random.Range(-5f, 5f);
        random = Random.Range(0, 8);
        // Placed the same way as cops, but without rotation.
        coin = EZ_PoolManager.Spawn(prb_Coin, spawn_Pos[0].localPosition, Quaternion.Euler(0, 0, 0));
        coin.localPosition = new Vector3(spawn_Pos[random].position.x + randomOffset, spawn_Pos[random].position.y + randomOffset, 0);
        total_Current_coin++;
    }
    public void SpawnShield()
    {
        randomOffset = Random.Range(-5f, 5f);
        random = Random.Range(0, 8);
        shield = EZ_PoolManager.Spawn(prb_Shield, spawn_Pos[0].localPosition, Quaternion.Euler(0, 0, 0));
        shield.localPosition = new Vector3(spawn_Pos[random].position.x + randomOffset, spawn_Pos[random].position.y + randomOffset, 0);
        total_Current_shield++;
    }
    public void SpawnObstacle()
    {
        randomOffset = Random.Range(-5f, 5f);
        random = Random.Range(0, 8);
        obstacle = EZ_PoolManager.Spawn(prb_Obstacle, spawn_Pos[0].localPosition, Quaternion.Euler(0, 0, 0));
        obstacle.localPosition = new Vector3(spawn_Pos[random].position.x + randomOffset, spawn_Pos[random].position.y + randomOffset, 0);
        total_Current_obstacle++;
    }
    /// <summary>
    /// Frees a slot under the cop cap. Despawning straight through EZ_PoolManager would leave the
    /// count high and keep spawning of this type below its cap.
    /// </summary>
    public void DestroyCop(Transform cop)
    {
        total_Current_cop--;
        EZ_PoolManager.Despawn(cop);
    }
    public void DestroyCop2(Transform cop)
    {
        total_Current_cop_2--;
        EZ_PoolManager.Despawn(cop);
    }
    public void DestroyCoin(Transform coin)
    {
        total_Current_coin--;
        EZ_PoolManager.Despawn(coin);
    }
    public void DestroyShield(Transform shield)
    {
        total_Current_shield--;
        EZ_PoolManager.Despawn(shield);
    }
    public void DestroyObstatcle(Transform obstacle)
    {
        total_Current_obstacle--;
        EZ_PoolManager.Despawn(obstacle);
    }
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1f);
    }
    public void TurnLeft()
    {
        carDirect = 1;
    }
    public void TurnRight()
    {
        carDirect = 2;
    }
    /// <summary>
    /// The first call in a scene also starts one of two in-game tracks at random; later calls only
    /// reset the direction.
    /// </summary>
    public void GoStraight()
    {
        if (!isInPlayMusic)
        {
            int track = Random.Range(0, 2);
            if (track == 1)
            {
                SoundController.Instance.PlayMusic(SoundController.Instance.inGame1);

            }
            else
            {
                SoundController.Instance.PlayMusic(SoundController.Instance.inGame2);

            }
            isInPlayMusic = true;
        }
        carDirect = 0;
    }
    
    /// <summary>
    /// Adds scoreUnit times the current combo count: scoreUnit 10 with combo 3 gives +30, shown as
    /// a floating label and in the score text.
    /// </summary>
    public void UpdateScore()
    {
        if (!isDie)
        {
            score.add(scoreUnit * ComboController.Instance.comboCount);
            GamePlayHandler.Instance.EffectUpdateUIScore(scoreUnit * ComboController.Instance.comboCount);
            GamePlayHandler.Instance.UpdateUIScore(score.get());
        }
    }
    /// <summary>
    /// On the first record or a new best, stores the rounded score, posts it, animates the label
    /// and grants a 20 coin bonus. Otherwise it only refreshes the label.
    /// </summary>
    public void CheckHighScore()
    {
        if (!PlayerPrefs.HasKey("HighScore"))
        {
            PlayerPrefs.SetInt("HighScore", Mathf.RoundToInt(score.get()));
            GoogleService.Instance.PostScore(PlayerPrefs.GetInt("HighScore"));
            StartCoroutine(GameOverHandler.Instance.EffecHighScore(0, Mathf.RoundToInt(score.get()), () => { GameOverHandler.Instance.UpdateUIHighScore(); }));

            // The coin label counts up from the current total to 20 more, while the real value is
            // added and saved at once.
            int from = Instance.iCoin.get();
          

            StartCoroutine(HomeHandler.Instance.AddCoin(from, from + 20, () => { GamePlayHandler.Instance.UpdateUICoin(PlayerPrefs.GetInt("Coin"));}));
            Instance.iCoin.add(20);
            PlayerPrefs.SetInt("Coin", Instance.iCoin.get());
            Analytic.Instance.FireBaseLogCoin(20);
        }
        else
        {
            if (score.get() > PlayerPrefs.GetInt("HighScore"))
            {
                GameOverHandler.Instance.UpdateUIHighScore();
                StartCoroutine(GameOverHandler.Instance.EffecHighScore(0, Mathf.RoundToInt(score.get()), () => { GameOverHandler.Instance.UpdateUIHighScore(); }));
                
                PlayerPrefs.SetInt("HighScore", Mathf.RoundToInt(score.get()));
                GoogleService.Instance.PostScore(PlayerPrefs.GetInt("HighScore"));

                int from = Instance.iCoin.get();
                
                StartCoroutine(HomeHandler.Instance.AddCoin(from, from + 20, () => { GamePlayHandler.Instance.UpdateUICoin(PlayerPrefs.GetInt("Coin"));}));
                Instance.iCoin.add(20);
                PlayerPrefs.SetInt("Coin", Instance.iCoin.get());
                Analytic.Instance.FireBaseLogCoin(20);


            }
            else
            {
                GameOverHandler.Instance.UpdateUIHighScore();
            }
        }
    }
    public void UpdateCoin()
    {
        if (!isDie)
        {
            // One coin per pickup. It isn't written to Coin until SaveCoin or the high-score bonus
            // saves it.
            iCoin.increment();
            GamePlayHandler.Instance.UpdateUICoin(iCoin.get());
            Analytic.Instance.FireBaseLogCoin(1);
        }
        
    }
    public void SaveCoin()
    {
        PlayerPrefs.SetInt("Coin", iCoin.get());
    }
    

}
