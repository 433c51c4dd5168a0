/*
 * Runs the in-run HUD and the death flow. Awake builds the saved car under gamePlay, Start builds
 * life icons from that car's life count, and Update ticks the retrieve countdown. After a death,
 * GameManager.Wait2s calls ShowRetrieve. Then either AfterRetrieve resumes the run, or the
 * countdown runs out and calls Btn_Exit. Btn_Exit shows game over, settles high score and coins,
 * and shows a full-screen ad on every third exit.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EZ_Pooling;

public class GamePlayHandler : MonoBehaviour {
	public static GamePlayHandler Instance;

	public Text txtSocreAdded;
	public Text txtCoin;
	public Text txtScore;
	public Text timeShield;
	public Text txtCombo;

	public GameObject combo;
	public GameObject[] playerArr;
	public GameObject[] lifeArr;
	public Transform gamePlay;
	public GameObject retrieve;
	public GameObject comboBar;
	public GameObject gameOver;
    public GameObject tempPlayer;
    public GameObject prb_Life;
	public GameObject prbTxtScore;
	public GameObject tempPoolObject;

	public Transform copSpawn;
    public Transform lifeParent;
    public Transform poolParent;

	public float time;
	public float timeRetrieve ;
	public Image imgRetrieve;
    public int totalLife;
	public bool isWaitForRetrieve;
    public bool isShowVideoRetrieve;
    
    bool isClickExit;



    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }

        LoadCar();

    }

    // Use this for initialization
    void Start () {
        // Four seconds after load, logs two test events, one of them naming the current car id.
        Invoke("Checking", 4f);

        isShowVideoRetrieve = false;
        isClickExit = false;
        isWaitForRetrieve = false;
        LifeInit();
        UpdateUICoin(PlayerPrefs.GetInt("Coin"));

    }
    void Checking()
    {
        Debug.Log("ReloadScene");
        Analytic.Instance.FireBaseLog("TestPlayCar"+PlayerPrefs.GetInt("currentID"));
        Analytic.Instance.FireBaseLog("TestUserPlay");
    }
    // Update is called once per frame
    void Update () {
        WaitForRetrieve();
    }

    public void UpdateCombo(int comboCount)
    {
        txtCombo.text = comboCount.ToString();
        // Pops the label to 1.5 scale and back, 0.5 seconds in total.
        txtCombo.transform.DOScale(new Vector3(1.5f, 1.5f, 0), 0.25f).OnComplete(() =>
        {
            txtCombo.transform.DOScale(new Vector3(1, 1, 0), 0.25f);

        });
    }

    public void LifeInit()
    {
        // Clears old icons first so that repeated calls, such as from AfterRetrieve, don't stack
        // them.
        foreach (Transform child in lifeParent)
        {
            GameObject.Destroy(child.gameObject);
        }

        // The life count comes from the car's PlayerPhysicController, so LoadCar must have run
        // first.
        totalLife = tempPlayer.GetComponentInChildren<PlayerPhysicController>().life;
        lifeArr = new GameObject[totalLife];
        for (int i = 0; i < totalLife; i++)
        {
            lifeArr[i] = Instantiate(prb_Life, lifeParent);
        }
    }
    public void UpdateUILife()
    {
        // Off the parent at once, so a second call in the same frame takes the next icon.
        Transform icon = lifeParent.GetChild(0);
        icon.SetParent(null);
        Destroy(icon.gameObject);
    }
    public void ShowUIPlay()
    {
        ShowTxtScore();
        ShowLifeLine();
    }
    public void ShowLifeLine()
    {
        lifeParent.gameObject.SetActive(true);
    }
    public void ShowCombo()
    {
        combo.SetActive(true);
    }
    public void HideCombo()
    {
        combo.SetActive(false);
    }
    /// <summary>
    /// With no saved currentID the first car is used. A saved id indexes playerArr directly, so it
    /// must be in range.
    /// </summary>
    public void LoadCar()
    {
        Destroy(tempPlayer);
        if (!PlayerPrefs.HasKey("currentID"))
        {
            tempPlayer = Instantiate(playerArr[0]);
            tempPlayer.transform.SetParent(gamePlay);
        }
        else
        {
            tempPlayer = Instantiate(playerArr[PlayerPrefs.GetInt("currentID")]);
            tempPlayer.transform.SetParent(gamePlay);

        }
    }

    public void Btn_Exit()
    {
        // A full-screen ad shows when the count reaches 3, 6, 9 and so on.
        AdsManager.Instance.countForFullShow++;
        if (AdsManager.Instance.countForFullShow % 3 == 0)
        {
            AdsManager.Instance.ShowFull();
        }   
        // Set before game over so that the WaitForRetrieve timeout won't call Btn_Exit a second
        // time.
        isClickExit = true;
        ShowGameOver();
        GameManager.Instance.CheckHighScore();
        HideRetrieve();
        GameManager.Instance.SaveCoin();
        

    }
    public void Btn_Play()
    {
        GameManager.Instance.isHome = false;
        // Setting isPlaying lets GameManager.Update start the grace period and spawning.
        GameManager.Instance.isPlaying = true;
        HomeHandler.Instance.HideHome();
        ShowUIPlay();
    }
    /// <summary>
    /// Resumes the run after a watched video with full lives. The video retrieve is then used, so
    /// the next death goes straight to game over.
    /// </summary>
    public void AfterRetrieve()
    {
        HideRetrieve();
        isWaitForRetrieve = false;
        isShowVideoRetrieve = true;
        tempPlayer.SetActive(true);
        tempPlayer.GetComponentInChildren<PlayerPhysicController>().life = totalLife;
        LifeInit();
        GameManager.Instance.isDie = false;
        // Clearing isWait2s lets GameManager catch the next death.
        GameManager.Instance.isWait2s = false;
    }
    public void ShowRetrieve()
    {
        retrieve.SetActive(true);
        isWaitForRetrieve = true;

    }
    public void HideRetrieve()
    {

        retrieve.SetActive(false);
    }
    public void ShowComboBar()
    {
        comboBar.SetActive(true);
    }
    public void HideComboBar()
    {
        comboBar.SetActive(false);
    }
    public void ShowGameOver()
    {
        gameOver.SetActive(true);
    }
    public void HideGameOver()
    {
        gameOver.SetActive(false);
    }
    public void BtnReplay()
    {
        // LoadScene takes effect after this frame, so the flag below is still written.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt("FirstOpenApp",1);
     }
    public void UpdateUIScore(float score)
    {
        txtScore.text = Mathf.Round(score).ToString();
    }
	public void EffectUpdateUIScore(int score) {
        // Floats a pooled +N label up 250 units over 0.7 seconds while it fades out over about 0.5
        // seconds.
        tempPoolObject = SmartPool.Instance.Spawn(prbTxtScore, transform.position, Quaternion.Euler(0, 0, 0));
		txtSocreAdded = tempPoolObject.GetComponent<Text>();
		txtSocreAdded.color = new Color(255, 255, 255, 255);
        txtSocreAdded.text = "+ " + score.ToString();

		tempPoolObject.transform.SetParent(poolParent);
		tempPoolObject.transform.localScale = new Vector3(1, 1, 1);
		tempPoolObject.transform.localPosition = new Vector3(0,0,0);
		tempPoolObject.transform.DOLocalMoveY(250, 0.7f);
		StartCoroutine(FadeTextToZeroAlpha(0.5f, txtSocreAdded));
	}
	public IEnumerator FadeTextToZeroAlpha(float t, Text i)
	{
		i.color = new Color(i.color.r, i.color.g, i.color.b, 1);
		// Alpha drops by deltaTime/t each frame, so t = 0.5 reaches zero after about half a
		// second.
		while (i.color.a > 0.0f)
		{
			i.color = new Color(i.color.r, i.color.g, i.color.b, i.color.a - (Time.deltaTime / t));
			yield return null;
		}
	}
    public void UpdateUICoin(int coin)
    {
        txtCoin.text = coin.ToString();
    }
    public void ShowTxtScore()
    {
        txtScore.gameObject.SetActive(true);
    }
    public void WaitForRetrieve()
    {
        if (isWaitForRetrieve)
        {   
            // Fills imgRetrieve as time nears timeRetrieve. At the limit, it ends the game unless
            // the player has already exited.
            if (time < timeRetrieve)
            {
                time += Time.deltaTime;
                imgRetrieve.fillAmount = time / timeRetrieve;

            }
            else
            {
                if (!isClickExit)
                {
                    this.Btn_Exit();
                }

                isWaitForRetrieve = false;
            }
        }
    }
    public void UpdateUIText(float time)
    {
        timeShield.text =  time.ToString();
    }
}
