// Stand-in for Google Play Games (GooglePlayGames), a sign-in service that is not rebuilt: its
// sign-in succeeds unless a test has set SignInFails, and it prints what it is asked to show and
// the achievements it unlocks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        private readonly List<string> unlocked = new List<string>();

        public static bool DebugLogEnabled { get; set; }

        /// <summary>Set by a test's own call: sign-in fails, as without a network.</summary>
        public static bool SignInFails;

        public ILocalUser localUser => this;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance;
            Debug.Log("Play Games: activated");
            return instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log(SignInFails ? "Play Games: sign-in failed" : "Play Games: signed in");
            callback(!SignInFails);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && !unlocked.Contains(achievementID))
            {
                unlocked.Add(achievementID);
                Debug.Log("Play Games: achievement unlocked: " + achievementID);
            }
            callback(true);
        }

        public void ShowAchievementsUI() => Debug.Log("Play Games: achievements: " + string.Join(", ", unlocked));

        public void ShowLeaderboardUI(string leaderboardId) => Debug.Log("Play Games: leaderboard " + leaderboardId);
    }
}
