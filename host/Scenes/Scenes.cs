// The host's part: registers one builder per scene and makes the objects that persist across scenes.
using UnityEngine;

namespace YatzyHost
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("MainMenu", MainMenu);
            Engine.RegisterScene("SetupGame", SetupGame);
            Engine.RegisterScene("Matchmaking", SetupGame);
            Engine.RegisterScene("YatzyGame", YatzyGame);
            Engine.RegisterScene("Highscore", Highscore);
            Engine.RegisterScene("Shop", Shop);
            Engine.RegisterScene("MoreGames", MoreGames);
            Engine.RegisterScene("SocialLogin", SocialLogin);
        }

        /// <summary>The objects that live across scenes (each keeps itself with DontDestroyOnLoad).</summary>
        public static void Persistent()
        {
            Make.Plain("SceneLoader", null, typeof(YatzySceneLoader));
            var login = Make.Plain("SocialLogin", null).AddComponent<global::SocialLogin>();
            Make.Plain("Achievements", null).AddComponent<YatzyAchievements>().socialLogin = login;
            Make.Plain("IAP", null, typeof(YatzyIAP));
            Make.Plain("AdController", null, typeof(GUIAdController));
            GameObject music = Make.Plain("MusicPlayer", null);
            AudioSource source = Make.Audio(music, "music");
            source.loop = true;
            music.AddComponent<MusicPlayer>().audioSource = source;
            Make.Plain("RemoteSettings", null, typeof(YatzyRemoteSettings));
            // Its Start keeps it (DontDestroyOnLoad), but here MainMenu loads before any Start runs, so it is kept now.
            Object.DontDestroyOnLoad(Make.Plain("RestartHandler", null, typeof(ApplicationRestartHandler)));
            Make.Plain("MLog", null, typeof(MLog));
        }
    }
}
