/*
 * Serves banner, interstitial and rewarded video ads through Google Mobile Ads, plus a Unity Ads
 * rewarded placement, and turns a completed rewarded view into either a coin reward or a gameplay
 * retrieve. Awake sets the singleton and picks the Android unit IDs, or test IDs when testId is
 * set, and Start attaches handlers to the shared RewardBasedVideoAd. Callers set isClickVideoCoin
 * before showing a video to choose the coin branch. When it is false, the rewarded handler sets
 * isClickVideoRetrieve, and Update calls AfterRetrieve on the next frame. Interstitials reload
 * themselves each time one closes.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// The first instance to wake becomes Instance; any later instance removes this component.
	/// </summary>
	public static AdsManager Instance { get; private set; }
	public RewardBasedVideoAd rewardBasedVideo;
	public int countForFullShow;

	public string bannerId_android;
	public string fullId_android;
	public string videoId_android;

	public string bannerId_ios;
	public string fullId_ios;
	public string videoId_ios;

	public bool isClickVideoCoin;
	public bool isClickVideoCoin1Time;
	public bool isClickVideoRetrieve;

	public string unityAdsAndroid;
	public string unityAdsIos;
	public string unityAds;
	public GameObject videoAdsButon;

	public bool isLoginGPS;
	
	public bool testId;

	public BannerView banner;
	public InterstitialAd full;
	private string bannerId;
	private string fullId;
	public string videoId;

	void Awake ()
	{
		// Starts true so GoogleService signs in to Play Games once and then clears it.
		isLoginGPS = true;
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy (this);
		}

		bannerId = bannerId_android;
		fullId = fullId_android;
		videoId = videoId_android;
		unityAds = unityAdsAndroid;

		// testId replaces only the three AdMob unit IDs; unityAds keeps the Android value.
		if (testId) {
			bannerId = "ca-app-pub-0000000000000000/0000000001";
			fullId = "ca-app-pub-0000000000000000/0000000002";
			videoId = "ca-app-pub-0000000000000000/0000000003";
		}
	}

	void Start ()
	{
		DontDestroyOnLoad (gameObject);
		isClickVideoCoin = false;
		isClickVideoRetrieve = false;

		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Attached once in Start to the shared rewarded instance, so each LoadVideo call reuses
		// these handlers.
		rewardBasedVideo.OnAdCompleted += HandleRewardBasedVideoCompleted;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		countForFullShow = 1;
	}

	public void ShowUnityAd(){
		if (Advertisement.IsReady("rewardedVideo")) {
			var options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			Advertisement.Show("rewardedVideo", options);
		}
	}

	/// <summary>
	/// Finished gives coins when isClickVideoCoin is set and otherwise counts as a retrieve. Failed
	/// shows a notice and still calls AfterRetrieve while a game is running. Skipped does nothing.
	/// </summary>
	private void HandleShowResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			if(Instance.isClickVideoCoin){
				Reward ();
			}else{
				GamePlayHandler.Instance.AfterRetrieve();
			}
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			NoticeHandler.Instance.ShowNotice ();
			if (GameManager.Instance.isPlaying) {
				GamePlayHandler.Instance.AfterRetrieve ();
			}
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	void Update ()
	{
		// The AdMob reward handler only raises this flag, and the retrieve itself runs here from
		// Unity's frame loop, then the flag is cleared so it runs once.
		if (isClickVideoRetrieve) {
			Debug.Log ("AfterRetrieve");
			GamePlayHandler.Instance.AfterRetrieve ();
			isClickVideoRetrieve = false;
		}
	}

	/// <summary>
	/// Adds 5 coins after an animation. If the shop is active it moves the shop ads text, otherwise
	/// the home video text. It then counts the display from current to current+5 and, only in the
	/// completion callback, adds to iCoin and saves it under "Coin". For example, 120 coins animate
	/// to 125, and then 125 is stored.
	/// </summary>
	public void Reward ()
	{
		if (ShopHandler.Instance) {
			Debug.Log ("ShopHandler.Instance true");
			if (ShopHandler.Instance.gameObject.activeInHierarchy) {
				ShopHandler.Instance.MoveCoinTextShop (ShopHandler.Instance.MoveAdsText, () => {
					Debug.Log("update giua");
					int current = GameManager.Instance.iCoin.get();
					StartCoroutine (ShopHandler.Instance.AddCoin (current, current + 5, () => {
						GameManager.Instance.iCoin.add(5);
						Debug.Log("update trong");
						PlayerPrefs.SetInt ("Coin", GameManager.Instance.iCoin.get());
						Analytic.Instance.FireBaseLogCoin (5);
						ShopHandler.Instance.UpdateUICoin (PlayerPrefs.GetInt ("Coin"));
						GamePlayHandler.Instance.UpdateUICoin (PlayerPrefs.GetInt ("Coin"));
					}));
				});
			} else {
				// This home branch still requires ShopHandler.Instance to exist, and it refreshes
				// only the gameplay coin UI.
				HomeHandler.Instance.MoveCoinTextHome (HomeHandler.Instance.txtVideoCoin, () => {
					Debug.Log("update giua");
					int current = GameManager.Instance.iCoin.get();
					StartCoroutine (HomeHandler.Instance.AddCoin (current, current + 5, () => {
						GameManager.Instance.iCoin.add(5);
						Debug.Log("update trong");
						PlayerPrefs.SetInt ("Coin", GameManager.Instance.iCoin.get());
						Analytic.Instance.FireBaseLogCoin (5);
					
					GamePlayHandler.Instance.UpdateUICoin (PlayerPrefs.GetInt ("Coin"));
					}));
				});
			}
		} else {
			Debug.Log ("ShopHandler.Instance false");
		}
		
			// Cleared right away, before the animation callbacks finish. The coin grant still
			// happens because it is already queued in those callbacks.
			Instance.isClickVideoCoin = false;
	}

	public void LoadBanner ()
	{
		// The previous banner is destroyed first, so only one BannerView is held at a time.
		if (banner != null)
			banner.Destroy ();
		banner = new BannerView (bannerId, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		banner.LoadAd (request);
	}

	public void ShowBanner ()
	{
		banner.Show ();
	}

	public void LoadFull ()
	{
		if (full != null)
			full.Destroy ();
		// Each load builds a new interstitial and hooks HandleAdClosed on it, so closing one loads
		// the next.
		full = new InterstitialAd (fullId);
		AdRequest request = new AdRequest.Builder().Build();
		full.LoadAd (request);
		full.OnAdClosed += HandleAdClosed;
	}

	public void ShowFull ()
	{
		Debug.Log ("Show full");
		// Does nothing if the interstitial has not finished loading.
		if (full.IsLoaded ()) {
			full.Show ();
		}
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
    	// Reload the ad.
    	LoadFull();
    }

	public void LoadVideo ()
	{
		
		AdRequest request = new AdRequest.Builder().Build();
		// The IsLoaded check below runs immediately after the request is issued, not when it
		// completes.
		rewardBasedVideo.LoadAd (request, videoId);

		Debug.Log ("Load Admob Video");
		if (rewardBasedVideo.IsLoaded ())
			Debug.Log ("Load ok");
		else
			Debug.Log ("Load fail");
	}

	public void ShowVideo ()
	{
		Debug.Log("show video ads");
		rewardBasedVideo.Show ();
	}

	public void HandleRewardBasedVideoCompleted (object sender, EventArgs args)
	{
		print ("xem xong video");
	}

	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		print (
			"HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);
	}

	public void HandleRewardBasedVideoClosed (object sender, EventArgs args)
	{
		// Closing clears the coin flag, so a reward without a fresh click takes the retrieve path.
		Instance.isClickVideoCoin = false;
	}

	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		
		print ("Đủ dk nhận thưởng");
		// On the coin path, it grants the reward and requests the next video. Otherwise it defers
		// the retrieve to Update.
		if (Instance.isClickVideoCoin) {
			Debug.Log ("HandleRewardBasedVideoRewarded 1");
			Reward ();

			LoadVideo ();
		} else {
			isClickVideoRetrieve = true;
		}
		
	}
}
