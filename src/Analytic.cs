/*
 * Wraps Firebase Analytics for the game. Awake publishes the component through the static
 * Instance, and Start turns on collection and applies user and session settings. The logging
 * methods then send events for callers such as GameManager and GamePlayHandler. FireBaseLogCoin
 * also keeps a lifetime coin tally in PlayerPrefs and fires each milestone event at most once.
 */
using Firebase.Analytics;
using UnityEngine;

public class Analytic : MonoBehaviour
{

    /// <summary>
    /// Set in Awake with no duplicate check, so the last Analytic to wake holds it. Other classes
    /// log through it, so one must be in the scene before they call.
    /// </summary>
    public static Analytic Instance;

    protected bool firebaseInitialized = false;
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    void Awake()
    {
        Instance = this;
        
    }
    void Start()
    {
        Debug.Log("out side");
        InitializeFirebase();
    }
    void InitializeFirebase()
	{
		Debug.Log("Enabling data collection.");
		FirebaseAnalytics.SetAnalyticsCollectionEnabled(true); 

		Debug.Log("Set user properties.");
		// Set the user's sign up method.
		FirebaseAnalytics.SetUserProperty(
			FirebaseAnalytics.UserPropertySignUpMethod,
			"Google");
		// Set the user ID.
		FirebaseAnalytics.SetUserId("user_510");
		// Set default session duration values.
		FirebaseAnalytics.SetMinimumSessionDuration(new System.TimeSpan(0, 0, 10));
		// TimeSpan takes hours, minutes, seconds, so sessions time out after 30 minutes, against
		// the 10 second minimum above.
		FirebaseAnalytics.SetSessionTimeoutDuration(new System.TimeSpan(0, 30, 0));
		firebaseInitialized = true;
	}

    public void FireBaseLog(string eventName)
    {

        Debug.Log("call log");


        FirebaseAnalytics.LogEvent(eventName);

   }
   /// <summary>
   /// Logs a UserPlay event whose Car parameter carries the car id.
   /// </summary>
   public void FireBaseLog(int carID)
   {
        FirebaseAnalytics.LogEvent("UserPlay", "Car", carID);
        
   }
   public void FireBaseLogCoin(int addCoin)
   {
        // A missing key reads as 0, so the first call starts the tally at addCoin. This tally is
        // separate from the spendable Coin key that GameManager saves.
        PlayerPrefs.SetInt("TotalCoin", PlayerPrefs.GetInt("TotalCoin")+ addCoin);
        int total = PlayerPrefs.GetInt("TotalCoin");
        

        // Each threshold is checked on its own, so a jump from 90 to 310 logs the 100, 200 and 300
        // events in one call. The TotalCoinN flags stop any of them from firing again, across
        // sessions too.
        if (total >= 100)
        {
            if (!PlayerPrefs.HasKey("TotalCoin1"))
            {
                FirebaseAnalytics.LogEvent("100 coin");
                PlayerPrefs.SetInt("TotalCoin1", 1);
            }
        }
        if (total >= 200)
        {
            if (!PlayerPrefs.HasKey("TotalCoin2"))
            {
                FirebaseAnalytics.LogEvent("200 coin");
                PlayerPrefs.SetInt("TotalCoin2", 1);
            }
        }
        if (total >= 300)
        {
            if (!PlayerPrefs.HasKey("TotalCoin3"))
            {
                FirebaseAnalytics.LogEvent("300 coin");
                PlayerPrefs.SetInt("TotalCoin3", 1);
            }
        }
        if (total >= 400)
        {
            if (!PlayerPrefs.HasKey("TotalCoin4"))
            {
                FirebaseAnalytics.LogEvent("400 coin");
                PlayerPrefs.SetInt("TotalCoin4", 1);
            }
        }
        if (total >= 500)
        {
            if (!PlayerPrefs.HasKey("TotalCoin5"))
            {
                FirebaseAnalytics.LogEvent("500 coin");
                PlayerPrefs.SetInt("TotalCoin5", 1);
            }
        }
    }
}
