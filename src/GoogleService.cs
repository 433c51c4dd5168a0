/*
 * On start, it checks connectivity by fetching a web page and stores the result in isInternet.
 * When online and AdsManager's isLoginGPS is still set, it activates Play Games, starts a sign-in
 * and clears that flag. It also reports scores to and shows the leaderboard named by
 * leaderboardId.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GoogleService : MonoBehaviour {

	public static GoogleService Instance;
	public string leaderboardId;
	public string leaderboardIdIos;
	
	public bool isInternet;
	
	void Awake () {
		Instance = this;
	}

	void Start () {
		StartCoroutine(checkInternetConnection((err =>
		{
			if (err){
				Debug.Log("k co mang");
				isInternet = false;
			}
			else
			{
				Debug.Log("co mang");
				isInternet = true;
				if(AdsManager.Instance.isLoginGPS){
					PlayGamesPlatform.Activate();

					Social.localUser.Authenticate((bool success) => {
					if (success) {
						Debug.Log ("Logined");
					} else {
						Debug.Log ("Fail to login");
					}
					});

					// Cleared without waiting for the sign-in result, so later Start calls do not
					// try again.
					AdsManager.Instance.isLoginGPS = false;
					
				}
				
			}
		})));
	}

	public void PostScore (int score) {
		Social.ReportScore(score, leaderboardId, (bool success) => {
			
			if (success) {
				Debug.Log ("post score ok");
			} else {
				Debug.Log ("post score fail");
			}
		});
	}

	public void ShowLeaderBoard () {
		PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
	}

	/// <summary>
	/// The callback gets true when the request errors, meaning no connection, and false on success,
	/// which matches the err parameter in Start.
	/// </summary>
	public IEnumerator checkInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error == null)
        {
            action(false);
        }
        else
        {
			action (true);
        }
        www.Dispose();
    }

}
