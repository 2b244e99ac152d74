// Stand-in for GooglePlayGames.PlayGamesPlatform (Google Play Games plugin): a social platform over the same in-memory sign-in state as Social's local one.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform instance;

        public static bool DebugLogEnabled;

        private static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("[social] Google Play Games initialized");
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("[social] Google Play Games is the active platform");
            return Instance;
        }
    }
}
