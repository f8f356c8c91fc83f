// Stand-in for the Google Play Games plug-in (GooglePlayGames), the sign-in service. No account
// is reached: once activated, sign-in succeeds on the next frame, and reports and pages are logged.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            Host.Later(() => { authenticated = true; callback(true); });
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Play Games: achievement " + achievementID + " at " + progress);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Play Games: score " + score + " to " + board);
            callback(true);
        }

        public void ShowAchievementsUI() { Debug.Log("Play Games: achievements page opened"); }
        public void ShowLeaderboardUI() { Debug.Log("Play Games: leaderboard page opened"); }
    }
}
