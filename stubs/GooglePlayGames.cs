// Stand-in for the Play Games sign-in and leaderboard service: sign-in succeeds, and ReportScore
// keeps the best score of each leaderboard once signed in; nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        bool signedIn;
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static void Activate()
        {
            Social.Active = Instance;
            Debug.Log("Play Games: activated");
        }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn && (!best.TryGetValue(board, out long old) || score > old)) best[board] = score;
            if (signedIn) Debug.Log("Play Games: best on " + board + " is " + best[board]);
            callback(signedIn);
        }

        public void ShowLeaderboardUI(string board) => Debug.Log("Play Games: leaderboard " + board + " shown");
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>Only so that its using compiles.</summary>
    public interface ISavedGameClient { }
}
