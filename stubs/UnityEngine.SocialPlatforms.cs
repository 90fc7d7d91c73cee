// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): Social hands
// each call to Social.Active. Until a platform is activated that is Local, which signs nobody in and
// keeps nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ShowAchievementsUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback) => callback(false);

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);

        public void ShowAchievementsUI()
        {
        }
    }
}
