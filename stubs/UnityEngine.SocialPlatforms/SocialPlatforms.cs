// Stand-in for UnityEngine.SocialPlatforms (ISocialPlatform, ILocalUser, IAchievement, IAchievementDescription): the interfaces the game calls.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>
    /// Unity's ILocalUser also has friends, underage, LoadFriends and an
    /// Authenticate(Action&lt;bool&gt;) overload.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        string id { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }

    public interface IAchievementDescription
    {
    }
}
