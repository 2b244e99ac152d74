// Stand-in for UnityEngine.Social: forwards to the active platform; holds the in-memory sign-in state that every stand-in platform shares.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        // --- stand-in only ---
        internal static bool standInAuthenticated;
        /// <summary>Stand-in only: when set, the next Authenticate fails with this error text, then it clears.</summary>
        public static string StandInFailNextLogin;
        /// <summary>Stand-in only: achievement id to highest reported percent.</summary>
        public static readonly Dictionary<string, double> StandInProgress = new Dictionary<string, double>();
        /// <summary>Stand-in only: reported scores in order, as (leaderboard id, score).</summary>
        public static readonly List<KeyValuePair<string, long>> StandInScores = new List<KeyValuePair<string, long>>();

        /// <summary>Stand-in only: signs out, clears reports and the fail switch, back to the local platform.</summary>
        public static void ResetStandIn()
        {
            active = null;
            standInAuthenticated = false;
            StandInFailNextLogin = null;
            StandInProgress.Clear();
            StandInScores.Clear();
        }
    }
}
