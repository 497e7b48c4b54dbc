// Stand-in for Unity's Social API, behaving as Unity's own local platform; it stands in for the Google
// Play Games sign-in service. Authenticate succeeds with a local user; scores and achievement progress
// are kept and answered true; the leaderboard and achievement screens print what they would show.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        static LocalUser user = new LocalUser();
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static ILocalUser localUser { get { return user; } }

        /// <summary>
        /// Unity's Social class has no Reset; this one brings back a signed-out user and forgets
        /// every score and achievement.
        /// </summary>
        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
            achievements.Clear();
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) scores[board] = score;
            callback(user.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated) achievements[achievementID] = new Achievement { id = achievementID, percentCompleted = progress };
            callback(user.authenticated);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(new List<IAchievement>(achievements.Values).ToArray());
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:" + (scores.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, long> s in scores) Debug.Log("  " + s.Key + ": " + s.Value);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Achievements:" + (achievements.Count == 0 ? " none" : ""));
            foreach (Achievement a in achievements.Values) Debug.Log("  " + a.id + ": " + a.percentCompleted + "%");
        }
    }
}
