// Stands in for the publisher's social service (Game Center / Google Play Games sign-in, leaderboards,
// achievements). The player is never signed in; every call is kept in PsdkLog.Calls (service "Social").
using System;
using TabTale.Plugins.PSDK;

namespace TabTale
{
    public interface ISocialService
    {
        event Action<bool> onAuthenticateEvent;
        void Init();
        bool IsAuthenticated { get; }
        void ShowLeaderboard();
        void ShowAchievements();
        void SetPlayerScore(string leaderboardId, int score);
        void ReportProgress(string achievementId, int progress);
    }

    public class SocialService : ISocialService
    {
        public event Action<bool> onAuthenticateEvent;

        public bool IsAuthenticated
        {
            get { return false; }
        }

        /// <summary>Tries to sign in: it fails, and the listeners are told so.</summary>
        public void Init()
        {
            PsdkLog.Record("Social", "Init");
            if (onAuthenticateEvent != null) onAuthenticateEvent(false);
        }

        public void ShowLeaderboard() { PsdkLog.Record("Social", "ShowLeaderboard"); }
        public void ShowAchievements() { PsdkLog.Record("Social", "ShowAchievements"); }
        public void SetPlayerScore(string leaderboardId, int score) { PsdkLog.Record("Social", "SetPlayerScore", leaderboardId, score); }
        public void ReportProgress(string achievementId, int progress) { PsdkLog.Record("Social", "ReportProgress", achievementId, progress); }
    }
}
