// Stand-in for UnityEngine.SocialPlatforms.Local (Unity's built-in local platform): one local user signed in as the machine's user, reports kept in memory (state in Social).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get { return Social.standInAuthenticated; } }
            public string userName { get { return authenticated ? Environment.UserName : string.Empty; } }
            public string id { get { return authenticated ? "local:" + Environment.UserName : "0"; } }

            // Signs in on the next frame; fails once, with that error text, when Social.StandInFailNextLogin is set.
            public void Authenticate(Action<bool, string> callback)
            {
                Debug.Log("[social] authenticating " + Environment.UserName);
                // The result comes one frame later here, while Unity's Local platform signs in and
                // calls back within the call.
                Engine.NextFrame(() => {
                    string fail = Social.StandInFailNextLogin;
                    Social.StandInFailNextLogin = null;
                    Social.standInAuthenticated = fail == null;
                    if (fail != null) Debug.LogWarning("[social] sign-in failed: " + fail);
                    else Debug.Log("[social] signed in as " + Environment.UserName);
                    if (callback != null) callback(fail == null, fail);
                });
            }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        private static readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                double old;
                Social.StandInProgress.TryGetValue(achievementID, out old);
                // The higher of the old and new progress is kept, and any id is accepted, since
                // this stub holds no achievement descriptions to check against.
                Social.StandInProgress[achievementID] = Math.Max(old, progress);
            }
            Debug.Log("[social] achievement " + achievementID + " " + progress + "%" + (ok ? "" : " (not signed in)"));
            if (callback != null) callback(ok);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Social.StandInScores.Add(new KeyValuePair<string, long>(board, score));
            Debug.Log("[social] score " + score + " to " + board + (ok ? "" : " (not signed in)"));
            if (callback != null) callback(ok);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] list = Social.StandInProgress
                .Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray();
            if (callback != null) callback(list);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            if (callback != null) callback(new IAchievementDescription[0]);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[social] leaderboard screen: " + (Social.StandInScores.Count == 0 ? "no scores" :
                string.Join(", ", Social.StandInScores.Select(s => s.Key + " " + s.Value))));
        }
    }
}
