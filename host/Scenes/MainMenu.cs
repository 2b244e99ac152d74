// The host's part: the MainMenu scene (camera, background and logo with the Christmas theme, menu buttons, settings, back-to-game panel).
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace YatzyHost
{
    public static partial class Scenes
    {
        public static void MainMenu()
        {
            // Camera, background and logo: hidden while a screen is pushed over the menu.
            GameObject cam = Make.Plain("Main Camera", null, typeof(Camera), typeof(SetupScreenOrientation));
            cam.tag = "MainCamera";
            var quality = cam.AddComponent<YatzyGraphicsQuality>();
            cam.AddComponent<YatzySceneDisableOnPushScene>();

            GameObject background = Make.Plain("Background", null);
            var backgroundRenderer = background.AddComponent<SpriteRenderer>();
            backgroundRenderer.sprite = Make.Sprite("MainMenuBackground");
            background.AddComponent<YatzySceneDisableOnPushScene>();
            GameObject logoSprite = Make.Plain("LogoSprite", background.transform, typeof(LogoAspectAdjuster));
            var logoRenderer = logoSprite.AddComponent<SpriteRenderer>();
            logoRenderer.sprite = Make.Sprite("Logo");
            // The die beside the logo: spins in when the menu shows, and again with a random sound when tapped.
            GameObject menuDie = Make.Plain("MenuDie", background.transform);
            Make.Audio(menuDie, "spin");
            menuDie.AddComponent<PlayRandomSound>().sounds.AddRange(new[] { Make.Clip("spin1"), Make.Clip("spin2") });
            menuDie.AddComponent<SpinDice>().delay = 0.5f;

            // The menu canvas.
            Canvas canvas = Make.Canvas("MainMenuCanvas");
            canvas.gameObject.AddComponent<YatzySceneDisableOnPushScene>();
            Transform root = canvas.transform;

            // Falling snow of the Christmas theme (switched on by ChristmasController).
            GameObject snow = Make.Go("Snow", root);
            var particles = snow.AddComponent<ChristmasParticles>();
            particles.particles = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject flake = Make.Prefab("Snowflake" + i);
                flake.AddComponent<Image>().sprite = Make.Sprite("Snowflake" + i);
                particles.particles[i] = flake;
            }
            snow.SetActive(false);

            var christmas = background.AddComponent<ChristmasController>();
            christmas.spriteRenderer = backgroundRenderer;
            christmas.logoRenderer = logoRenderer;
            christmas.christmasBackgroundName = "ChristmasBackground";
            christmas.logo = Make.Sprite("ChristmasLogo");
            christmas.particleEffect = snow;

            // The logo tap area: ten quick taps turn on debug mode; a double tap toggles the Christmas theme.
            Button logo = Make.Button("Logo", root);
            var debug = logo.gameObject.AddComponent<DebugListener>();
            logo.onClick.AddListener(debug.OnLogoClick);
            logo.onClick.AddListener(christmas.OnLogoClick);

            // The menu buttons, one per screen; shown by ShowUIElements when the intro has played.
            GameObject buttons = Make.Go("Buttons", root);
            Make.Button("NewGame", buttons.transform, "New game", () => MenuLoader().PushScene("SetupGame"));
            Make.Button("Highscore", buttons.transform, "Highscores", () => MenuLoader().PushScene("Highscore"));
            Make.Button("Shop", buttons.transform, "Shop", () => MenuLoader().PushScene("Shop"));
            Make.Button("MoreGames", buttons.transform, "More games", () => MenuLoader().PushScene("MoreGames"));
            // SocialLoginMenu leaves its screen with LoadScene (to Matchmaking or back to MainMenu), so it is loaded, not pushed.
            Make.Button("SignIn", buttons.transform, "Sign in", () => MenuLoader().LoadScene("SocialLogin"));
            buttons.SetActive(false);

            // The running game's panel: shown only when the menu was pushed over a game.
            var controller = canvas.gameObject.AddComponent<MainMenuController>();
            GameObject currentGame = Make.Go("CurrentGame", root);
            Make.Text("CurrentGameTitle", currentGame.transform, "Current game");
            Make.Button("BackToGame", currentGame.transform, "Back to game", controller.BackToCurrentGame);
            controller.currentGamePanel = currentGame;
            currentGame.SetActive(false);

            var show = canvas.gameObject.AddComponent<ShowUIElements>();
            show.ObjectsToShow = new[] { buttons };

            // Settings: music, language, graphics quality.
            Button music = Make.Button("Music", root, "Music");
            var toggleMusic = music.gameObject.AddComponent<ToogleMusicButton>();
            toggleMusic.musicSprite = Make.Sprite("MusicOn");
            toggleMusic.noMusicSprite = Make.Sprite("MusicOff");
            toggleMusic.imageComponent = music.GetComponent<Image>();
            music.onClick.AddListener(toggleMusic.ToogleMusic);

            Dropdown language = Make.Dropdown("Language", root);
            language.gameObject.AddComponent<SetLanguageDropdown>();
            // A SetLanguage button per language of the term table, and the ToggleLanguage cycler that its button starts.
            foreach (string name in LocalizationManager.GetAllLanguages())
            {
                Button setButton = Make.Button("Language" + name, root, name);
                var set = setButton.gameObject.AddComponent<SetLanguage>();
                set._Language = name;
                setButton.onClick.AddListener(set.ApplyLanguage);
            }
            GameObject cycler = Make.Go("LanguageCycler", root);
            cycler.AddComponent<ToggleLanguage>();
            cycler.SetActive(false);
            Make.Button("CycleLanguages", root, "Cycle languages", () => cycler.SetActive(true));

            Dropdown graphics = Make.Dropdown("Quality", root);
            graphics.AddOptions(new List<string> { "Low", "Medium", "High" });
            quality.dropdown = graphics;
            graphics.onValueChanged.AddListener(v => quality.SetLevel());

            // The startup jingle, which also starts the music.
            GameObject jingleObject = Make.Plain("StartupJingle", null);
            Make.Audio(jingleObject, "jingle");
            var jingle = jingleObject.AddComponent<StartupJingle>();

            // The intro animation's events: play the jingle and show the menu buttons once the scene is up.
            Engine.NextFrame(() =>
            {
                if (jingle != null) jingle.SendMessage("PlayJingle");
                if (show != null && show.isActiveAndEnabled) show.ShowObjects();
            });
        }

        static YatzySceneLoader MenuLoader() { return Object.FindObjectOfType<YatzySceneLoader>(); }
    }
}
