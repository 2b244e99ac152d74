// The setup screen and its saved settings, the highscore screen, moving between screens.
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

namespace YatzyTests
{
    /// <summary>
    /// Drives the real screens through Harness command strings such as "click X" and "type X text",
    /// and reads results back by object name through YatzyHost.Host.Find. PlayerPrefs survive
    /// Engine.Reset within a test, which is how saved settings are checked across a restart.
    /// </summary>
    public class ScreensTests : Harness
    {
        /// <summary>
        /// Assumes the named object exists and carries an InputField; use Shown to test for
        /// absence.
        /// </summary>
        static string Field(string name) { return YatzyHost.Host.Find(name).GetComponent<InputField>().text; }

        /// <summary>
        /// True while an object of that name can be found, so false once a screen is popped or a
        /// seat is hidden.
        /// </summary>
        static bool Shown(string name) { return YatzyHost.Host.Find(name) != null; }

        [Fact]
        public void Setup_SavesOnStartAndBack_RefusesShortSecretWord_ComesBackAfterRestart()
        {
            Boot();
            Run("click NewGame");
            SetupGame setup = Find<SetupGame>();
            // LoadConfig's defaults on a fresh data folder: same device, 4 players, 5 dice, public room.
            Assert.Equal(new[] { 1, 3, 0, 0 }, new[] { setup.gameTypeButton.selectedIndex, setup.playersButton.selectedIndex, setup.diceButton.selectedIndex, setup.roomTypeButton.selectedIndex });

            // Online and Private make the secret word count; three letters is too short, so Start
            // must stop at the popup.
            Run("click Online");
            Run("click Private");
            Run("type SecretWord abc");
            Run("click Start");
            Assert.Equal(setup.SetupGame_room_name_error_popup, Find<SetupGame>().messageText.text);
            Assert.True(setup.messageObject.activeSelf);
            // The refused Start saved nothing, not even the online choice.
            Assert.False(PlayerPrefs.HasKey("YatzyGameConfig.networkGame"));
            // A second later the setup screen is still there, so the refused Start did not load
            // anything in the background.
            Wait(1);
            Assert.NotNull(Find<SetupGame>());

            // Back saves without the check and pops the screen.
            Run("click MessageOk");
            Run("click Back");
            WaitUntil(() => Find<SetupGame>() == null && Shown("NewGame"), 2);
            Assert.Equal("abc", PlayerPrefs.GetString("YatzyGameConfig.privateRoomName"));
            // The online choice is saved as 1 even though the game never started.
            Assert.Equal(1, PlayerPrefs.GetInt("YatzyGameConfig.networkGame"));

            Run("click NewGame");
            setup = Find<SetupGame>();
            // Index 0 is online, restored from the save made by Back.
            Assert.Equal(0, setup.gameTypeButton.selectedIndex);
            Assert.Equal("abc", Field("SecretWord"));
            // The text is set directly with surrounding spaces; after the restart it comes back
            // trimmed as "sesame12".
            setup.privateRoomName.text = "  sesame12 ";
            Run("click SameDevice");
            Run("click RulesUS");
            Run("click Dice6");
            Run("click Players2");
            Run("click Player2Avatar"); // man -> robot
            Run("type Player1Name Anna");
            Run("click Start");
            // Start saves and loads the game scene. Any logged error during that path fails the
            // test.
            WaitUntil(() => Find<YatzyGame>() != null, 10);
            Assert.Empty(errors);

            // A new start of the program on the same data folder.
            Engine.Reset();
            Boot();
            Run("click NewGame");
            setup = Find<SetupGame>();
            YatzyGameConfig config = YatzyGameConfig.LazyInstantiate();
            // All five come back as index 1: US rules, six dice, same device, two players and a
            // private room. Index 1 is the same-device choice, as in the fresh defaults.
            Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { setup.rules.selectedIndex, setup.diceButton.selectedIndex, setup.gameTypeButton.selectedIndex, setup.playersButton.selectedIndex, setup.roomTypeButton.selectedIndex });
            Assert.Equal("sesame12", Field("SecretWord"));
            Assert.Equal("Anna", Field("Player1Name"));
            // Seat 2's name is the standard name left by the avatar switch, read from
            // playerNamesStandard.
            Assert.Equal(config.playerNamesStandard[1][2], Field("Player2Name"));
            // The name of a computer seat cannot be edited.
            Assert.False(YatzyHost.Host.Find("Player2Edit").GetComponent<Button>().interactable);
            // Only two seats are shown, as saved.
            Assert.False(Shown("Player3Name"));
            // Seats above the saved count come back as saved too (robots by default).
            Run("click Players4");
            Assert.Equal(config.playerNamesStandard[2][2], Field("Player3Name"));
            Assert.Equal(YatzyPlayerType.Computer, config.players[3]);
            Assert.Empty(errors);
        }

        [Fact]
        public void Setup_CopyPutsInviteOnClipboard_OnlyForAValidSecretWord()
        {
            Boot();
            Run("click NewGame");
            Run("click Online");
            Run("click Private");
            SetupGame setup = Find<SetupGame>();
            // Eleven letters is refused like three; both the message and the empty clipboard prove
            // the copy did not happen.
            Run("type SecretWord elevenchars");
            Run("click Copy");
            Run("click CopyToClipboard");
            Assert.True(setup.messageObject.activeSelf);
            Assert.Equal("", UniClipboard.GetText());

            Run("click MessageOk");
            // The word is entered with surrounding spaces; the invite must quote it trimmed.
            Run("type SecretWord  sesame12 ");
            Run("click Copy");
            Run("click CopyToClipboard");
            Assert.Contains("'sesame12'", UniClipboard.GetText());
            Assert.Contains(Field("OnlineName") + " want to play", UniClipboard.GetText());
            // After a copy the button label switches to the confirm text.
            Assert.Equal(setup.SetupGame_copy_confirm_button, setup.copyButtonLabel.text);
            Assert.Empty(errors);
        }

        [Fact]
        public void Setup_OnlineWithoutNetwork_ShowsMessageAndNoStart()
        {
            // This changes a global setting; the finally block restores it so later tests see a
            // network.
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                Boot();
                Run("click NewGame");
                Run("click Online");
                SetupGame setup = Find<SetupGame>();
                Assert.True(setup.errorMessage.gameObject.activeSelf);
                Assert.Equal(setup.SetupGame_NoInternetConnectionMsg, setup.errorMessage.text);
                // Online without a network offers neither Start nor a sign-in in progress.
                Assert.False(Shown("Start") || Shown("Authenticating"));
                // Switching to same device needs no network, so Start comes back.
                Run("click SameDevice");
                Assert.True(Shown("Start"));
            }
            finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        [Fact]
        public void Setup_FailedSignInForOnlinePlay_GivesStandardNameAndStartWithoutRetrying()
        {
            // The flag fails the next sign-in only. It is set once for the sign-in at boot and
            // again for the one the Online choice starts.
            Social.StandInFailNextLogin = "no account";
            Boot();
            Run("click NewGame");
            Social.StandInFailNextLogin = "no account";
            Run("click Online");
            Wait(2);
            Assert.Equal(SocialLoginStatus.Fail, SocialLogin.GetSocialLogin().status);
            // Even after a failed sign-in the online name is filled with a standard name rather
            // than left empty.
            Assert.NotEqual("", Field("OnlineName"));
            Assert.True(Shown("Start"));
            // Start must load the game without waiting on another sign-in.
            Run("click Start");
            WaitUntil(() => Find<YatzyGame>() != null, 10);
        }

        [Fact]
        public void Tablet_held_upright_is_turned_to_landscape_and_keeps_rotating()
        {
            var requests = new System.Collections.Generic.List<string>();
            System.Action<LogType, string> inner = Debug.handler;
            // Collects every "[screen] orientation" message while still passing it to the earlier
            // handler. Substring(21) drops the 20-character prefix and the space after it, leaving
            // the requested orientation.
            Debug.handler = (type, text) => { if (text.StartsWith("[screen] orientation")) requests.Add(text.Substring(21)); inner(type, text); };
            // A 1080 by 1920 screen is taller than wide, so SetupScreenOrientation sees it held
            // upright.
            Screen.width = 1080;
            Screen.height = 1920;
            new GameObject("Main Camera").AddComponent<SetupScreenOrientation>();
            Frames(1);
            // Auto-rotation is allowed, then landscape is forced, then auto-rotation is allowed
            // again.
            Assert.Equal(new[] { "AutoRotation", "LandscapeLeft", "AutoRotation" }, requests);
            Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight && !Screen.autorotateToPortrait);
        }

        [Fact]
        public void HighscoreStorage_RanksAndKeepsTwenty_ScreenListsPeopleBestFirst()
        {
            var storage = new HighScoresStorage();
            // AddEntry returns the new entry's 1-based rank, or 0 when the score does not make the
            // list.
            Assert.Equal(1, storage.AddEntry(true, false, YatzyPlayerType.Local, "A", 300, "2024-01-02"));
            Assert.Equal(2, storage.AddEntry(true, false, YatzyPlayerType.Local, "B", 200, "2024-01-02"));
            Assert.Equal(2, storage.AddEntry(true, false, YatzyPlayerType.Local, "C", 250, "2024-01-03")); // middle
            Assert.Equal(1, storage.AddEntry(true, false, YatzyPlayerType.Local, "Top", 400, "2024-01-04"));
            Assert.Equal(4, storage.AddEntry(true, false, YatzyPlayerType.Local, "D", 250, "2024-01-05")); // tie stays below
            // Each E score is below B's 200 but above every earlier E, so all fifteen enter at
            // rank 6, filling the list to 20.
            for (int k = 1; k <= 15; k++) Assert.Equal(6, storage.AddEntry(true, false, YatzyPlayerType.Local, "E" + k, 10 * k, "2024-01-06"));
            Assert.Equal(0, storage.AddEntry(true, false, YatzyPlayerType.Local, "Low", 5, "2024-01-07")); // the 21st
            // 15 beats E1's 10 but not E2's 20, so F takes rank 20 and E1 drops out.
            Assert.Equal(20, storage.AddEntry(true, false, YatzyPlayerType.Local, "F", 15, "2024-01-07")); // E1 drops out
            // Rank 3 is C (after Top and A), so its date is kept with the entry.
            Assert.Equal("2024-01-03", storage.GetEntry(true, false, 3).date);
            // The first flag is false, so this computer score goes to the six-dice EU table, which
            // is used further down.
            storage.AddEntry(false, false, YatzyPlayerType.AI, "Robot", 350, "2024-01-08");
            // These prefs make the highscore screen open on five dice with EU rules.
            PlayerPrefs.SetInt("YatzyGameConfig.isFiveDiceGame", 1);
            PlayerPrefs.SetInt("YatzyGameConfig.isUsRules", (int)YatzyGameRules.EU);

            Boot();
            Run("click Highscore");
            Transform table = Find<HighscoreController>().tableRoot.transform;
            // Child 1 of each row holds the name and child 2 the score.
            string[] rows = Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i))
                .Select(r => r.GetChild(1).GetComponent<Text>().text + " " + r.GetChild(2).GetComponent<Text>().text).ToArray();
            // Range(2, 14) reversed lists E15 down to E2 with scores 150 down to 20, followed by
            // F.
            string[] expected = new[] { "Top 400", "A 300", "C 250", "D 250", "B 200" }.Concat(Enumerable.Range(2, 14).Reverse().Select(k => "E" + k + " " + 10 * k)).Append("F 15").ToArray();
            Assert.Equal(expected, rows);

            // Six dice holds only a computer player's score: the "no highscore" row.
            Run("click SixDice");
            Assert.Equal(new[] { "NoHighscoreRow(Clone)" }, Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i).name).ToArray());
            // The five-dice US table is empty too, so only the single no-highscore row remains.
            Run("click RulesUS");
            Run("click FiveDice");
            Assert.Equal(1, table.childCount);
            Assert.Empty(errors);
        }

        [Fact]
        public void Highscore_OnlineTabFollowsSignIn()
        {
            Social.StandInFailNextLogin = "offline";
            Boot();
            Run("click Highscore");
            // Button 0 of the game-type group is the online tab; it stays disabled while the boot
            // sign-in has failed.
            Button online = Find<HighscoreController>().gametype.GetButton(0);
            Assert.False(online.interactable);
            Wait(1); // the screen signs in again
            Assert.True(online.interactable);
        }

        [Fact]
        public void PushHidesMarkedObjects_PopShowsThem_LoadSceneClearsTheStack()
        {
            Boot();
            // Objects marked YatzySceneDisableOnPushScene are taken from the main menu before any
            // screen is pushed.
            YatzySceneDisableOnPushScene[] marked = Object.FindObjectsOfType<YatzySceneDisableOnPushScene>();
            Assert.NotEmpty(marked);
            YatzySceneLoader loader = Find<YatzySceneLoader>();
            Run("click Highscore");
            Assert.NotNull(Find<HighscoreController>());
            Assert.All(marked, m => Assert.False(m.gameObject.activeSelf));
            // The highscore screen is pushed on top of the menu, so one scene is on the stack.
            Assert.Equal(1, loader.GetLoadedScenesCount());

            Run("click Back");
            WaitUntil(() => Find<HighscoreController>() == null, 2);
            // The marked objects are active again one frame after the pop.
            Frames(1);
            Assert.All(marked, m => Assert.True(m.gameObject.activeSelf));
            Assert.Equal(0, loader.GetLoadedScenesCount());

            // The setup screen is pushed like the highscore screen.
            Run("click NewGame");
            Assert.Equal(1, loader.GetLoadedScenesCount());
            Run("click SameDevice");
            Run("click Start");
            WaitUntil(() => Find<YatzyGame>() != null, 10);
            // Start loads the game scene instead of pushing it, which empties the stack.
            Assert.Equal(0, loader.GetLoadedScenesCount());
            Assert.Empty(errors);
        }

        [Theory]
        [InlineData(0.05f, 100, false, true)]  // longer in the background than 0.8 x PhotonNetwork.BackgroundTimeout
        [InlineData(60f, 0, false, false)]     // 50 s of game frames are no time in the background
        [InlineData(60f, 0, true, true)]       // disconnected while in the background
        public void ResumingAnOnlineSession_BackToMainMenuAfterLongOrDisconnectedPause(float timeout, int sleepMs, bool disconnect, bool toMenu)
        {
            Boot();
            // The online session must be connected first; the resume check only runs for a
            // connected session.
            PhotonNetwork.ConnectUsingSettings("test");
            WaitUntil(() => PhotonNetwork.connected, 1);
            Find<YatzySceneLoader>().LoadScene("Highscore");
            Frames(2);
            // In the first case 0.8 × 0.05 s is 0.04 s, and the 100 ms real sleep is longer, so
            // the session is dropped. In the second, 50 s of game frames plus no sleep stay under
            // 0.8 × 60 s of real time.
            PhotonNetwork.BackgroundTimeout = timeout;
            Run("pause");
            // Wait advances game frames, not the wall clock measured between pause and resume.
            Wait(50);
            System.Threading.Thread.Sleep(sleepMs);
            if (disconnect) PhotonNetwork.Disconnect();
            Run("resume");
            Frames(1);
            // Only one screen is expected after resume: either the main menu replaced the
            // highscore screen, or the highscore screen stayed.
            Assert.Equal(toMenu, Find<MainMenuController>() != null);
            Assert.Equal(!toMenu, Find<HighscoreController>() != null);
        }
    }
}
