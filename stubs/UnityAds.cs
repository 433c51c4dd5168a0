// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is fetched or shown. Show answers
// Finished, or the result that the UNITY_ADS_RESULT environment variable names (Skipped, Failed).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string id, bool testMode)
        {
            gameId = id;
            Debug.Log("Unity Ads: initialised with " + id);
        }

        public static bool IsReady(string placement) => !string.IsNullOrEmpty(gameId);

        public static void Show(string placement, ShowOptions options)
        {
            if (!Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_ADS_RESULT"), out ShowResult result))
                result = ShowResult.Finished;
            Debug.Log("Unity Ads: " + placement + " " + result);
            options.resultCallback(result);
        }
    }
}
