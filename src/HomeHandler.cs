/*
 * Drives the home screen UI by showing and hiding its panels, ticking daily-reward check marks,
 * revealing gift objects and sending the video-ad button to AdsManager. Coin texts are reparented
 * under coinPos and tweened onto it with DOTween, then hidden before a caller's callback runs.
 * AddCoin is a coroutine that steps the gameplay coin display one value per frame. The video-ad
 * button is disabled when the internet check in Start reports an error, and again whenever
 * MoveCoinTextHome runs.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the UI elements on HomeScene.
/// </summary>

public class HomeHandler : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; other scripts reach this handler through it.
    /// </summary>
    public static HomeHandler Instance;

    public GameObject GiftCar, GiftCoin;

    public GameObject dailyReward;
    /// <summary>
    /// Check marks indexed by AddCheck, so the index must lie within the array.
    /// </summary>
    public GameObject[] checkArr;

    public Transform[] textCoin;
    public Transform coinPos;

    public UnityEngine.UI.Button videoAdsButon;
    public Transform txtVideoCoin;
    public Text StayAdsText, MoveAdsText;

    private void Awake()
    {
        // A later copy destroys only this component, not its GameObject, and the first copy stays
        // as Instance.
        if(Instance != null)
        {
            Destroy(this);
        }else
        {
            Instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GoogleService.Instance.checkInternetConnection(err => {
            // Only an error result changes anything, greying both ad labels with the button's
            // disabled color.
            if (err)
            {
                videoAdsButon.interactable = false;
                StayAdsText.color = MoveAdsText.color = videoAdsButon.colors.disabledColor;
            }
        }));
    }

    public void ShowHome()
    {
        gameObject.SetActive(true);
    }
    public void HideHome()
    {
        gameObject.SetActive(false);
    }
    public void ShowDailyReward()
    {
        dailyReward.SetActive(true);
    }
    public void HideDailyReward()
    {
        dailyReward.SetActive(false);
    }
    // dailyreward
    public void AddCheck(int i)
    {
        checkArr[i].SetActive(true);
    }   
    public void HideCar()
    {
        GiftCar.SetActive(false);
    }
    public void ShowGiftCoin()
    {
        GiftCoin.SetActive(true);
    }
    public void MoveCoinText(Transform txtCoin, Action a)
    {
        // Reparenting first makes the local move below relative to coinPos, so the text ends on it.
        txtCoin.SetParent(coinPos);
       
        // The text is hidden before the callback runs, and a null callback is skipped.
        txtCoin.DOLocalMove(new Vector3(0f, 0f, 0f), 1f).OnComplete(()=> {
            txtCoin.gameObject.SetActive(false);
            a?.Invoke();
        });
    }
    public void MoveCoinTextHome(Transform txtCoin, Action a)
    {
        Debug.Log("trc khi set parent");
        txtCoin.SetParent(coinPos);
        // Unlike MoveCoinText, this also disables the ad button and greys StayAdsText, but not
        // MoveAdsText.
        videoAdsButon.interactable = false;
        StayAdsText.color = videoAdsButon.colors.disabledColor;
        Debug.Log("sau khi set parnt");
        txtCoin.DOLocalMove(new Vector3(0f, 0f, 0f), 1f).OnComplete(() => {
            txtCoin.gameObject.SetActive(false);
            a?.Invoke();
        });
    }
    /// <summary>
    /// Counts the gameplay coin text up by one a frame from `from` to `to`, then runs `a`.
    /// </summary>
    public IEnumerator AddCoin(int from, int to, Action a)
    {
        // If from is already at or above to, no update happens and a runs on the first step; from
        // 10 to 13 shows 11, 12 and 13 over three frames.
        while (from < to)
        {
            from++;
            GamePlayHandler.Instance.UpdateUICoin(from);
            yield return null;
        }
        a?.Invoke();
    }
    public void Btn_Ads()
    {
        // The flag is set before either ad path runs.
        AdsManager.Instance.isClickVideoCoin = true;
        Debug.Log("Btn_ads_home");
        // Uses the rewarded video when it is loaded, otherwise falls back to ShowUnityAd.
        if (AdsManager.Instance.rewardBasedVideo.IsLoaded())
        {
            AdsManager.Instance.ShowVideo();
        }else
        {    
            Debug.Log("Show Unity Ad");
            AdsManager.Instance.ShowUnityAd();
        }
    }
}
