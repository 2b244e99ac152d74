// Sign-in, achievements and leaderboards, the shop, ads between screens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using YatzyHost;

namespace YatzyTests
{
    /// <summary>
    /// The logs list records every Debug message written after BootLogged, so tests can assert what
    /// was or was not sent to the social, ads and leaderboard services.
    /// </summary>
    public class SignInShopAdsTests : Harness
    {
        readonly List<string> logs = new List<string>();

        /// <summary>
        /// The handler is wrapped after Boot, so boot messages are not collected. The previous
        /// handler is still called, so Harness still sees every message.
        /// </summary>
        void BootLogged()
        {
            Boot();
            Action<LogType, string> inner = Debug.handler;
            Debug.handler = (type, text) => { logs.Add(text); inner(type, text); };
        }

        public override void Dispose()
        {
            PhotonYatzyPlayer.debugNetwork = false; // set by the debug mode taps
            base.Dispose();
        }

        /// <summary>
        /// Only valid while the sign-in menu is open.
        /// </summary>
        static string ErrorLabel() { return Find<SocialLoginMenu>().errorLabel.text; }

        [Fact]
        public void Sign_in_fails_with_its_error_returns_to_the_menu_and_stops_after_five_attempts()
        {
            // The boot sign-in fails and counts as the first attempt.
            Social.StandInFailNextLogin = "Network error";
            Boot();
            SocialLogin login = Find<SocialLogin>();
            Assert.Equal(SocialLoginStatus.Fail, login.status);
            for (int attempt = 2; attempt <= 6; attempt++)
            {
                Social.StandInFailNextLogin = "Network error";
                Run("click SignIn");
                Assert.NotNull(Find<SocialLoginMenu>());
                // Attempts two to five start authenticating. The sixth is refused at once and the
                // status stays Fail.
                Assert.Equal(attempt <= 5 ? SocialLoginStatus.Authenticating : SocialLoginStatus.Fail, login.status);
                Frames(2);
                Assert.Equal(SocialLoginStatus.Fail, login.status);
                // A refused attempt shows its own message in place of the service's error.
                Assert.Equal(attempt <= 5 ? "Network error" : "Too many login attempts", ErrorLabel());
                // The menu stays open for at least 2.8 s and has closed by 3.3 s, returning to the
                // main menu each time.
                Wait(2.8f);
                Assert.NotNull(Find<SocialLoginMenu>());
                Wait(0.5f);
                Assert.Null(Find<SocialLoginMenu>());
                Assert.NotNull(Find<MainMenuController>());
            }
            Assert.False(login.loginSuccesful);
            // The failed sign-ins may log only "Authentication failed" as errors.
            Assert.DoesNotContain(errors, e => e != "Authentication failed");
        }

        [Fact]
        public void Sign_in_succeeds_with_the_user_name_and_fills_the_online_name()
        {
            Boot();
            SocialLogin login = Find<SocialLogin>();
            Assert.Equal(SocialLoginStatus.Success, login.status);
            // A successful sign-in takes the user name of the account running the program.
            Assert.Equal(Environment.UserName, login.loginName);
            Run("click SignIn");
            Frames(2);
            Assert.Null(Find<SocialLoginMenu>());
            Run("click Online");
            Wait(1);
            // Run("show") lists the screen's objects as name, kind and text, so the online name
            // field must hold the signed-in name.
            Assert.Contains("OnlineName [input] " + Environment.UserName, Run("show"));
            Assert.Empty(errors);
        }

        [Theory]
        [InlineData(true, SocialLoginStatus.Fail)]
        [InlineData(false, SocialLoginStatus.Success)]
        public void Debug_mode_runs_the_timed_fake_login(bool editorFails, SocialLoginStatus outcome)
        {
            Social.StandInFailNextLogin = "offline";
            BootLogged();
            SocialLogin login = Find<SocialLogin>();
            // The flag decides whether the debug-mode login ends in failure or success.
            login.UnityEditorSocialNetworkFailed = editorFails;
            // Eleven taps on the logo switch on debug mode.
            for (int i = 0; i < 11; i++) Run("click Logo");
            Assert.NotNull(DebugEnabled.instance);
            logs.Clear();
            Run("click SignIn");
            // The timed login is still authenticating after 1.3 s and has finished by 1.8 s.
            Wait(1.3f);
            Assert.Equal(SocialLoginStatus.Authenticating, login.status);
            Wait(0.5f);
            Assert.Equal(outcome, login.status);
            // The debug-mode login never logs the social service's authenticating message.
            Assert.DoesNotContain(logs, l => l.StartsWith("[social] authenticating"));
            Assert.Contains(login.loginName, new[] { "Jamie Hartwell", "Robin Ashford", "Taylor Brennan", "Sam Okafor" });
        }

        [Fact]
        public void Achievements_queue_until_sign_in_then_go_out_unless_complete()
        {
            Social.StandInFailNextLogin = "offline";
            BootLogged();
            var achievements = Find<YatzyAchievements>();
            // Reported before any sign-in, the achievement is held back rather than sent.
            achievements.Report("ACH_QUEUED");
            Assert.Empty(Social.StandInProgress);

            // ACH_DONE is marked complete before sign-in, so its progress is already loaded when
            // achievements load.
            Social.StandInProgress["ACH_DONE"] = 100;
            Find<SocialLogin>().Authenticate();
            Frames(3);
            // Within three frames of signing in, the held-back achievement is sent at 100.
            Assert.Equal(100, Social.StandInProgress["ACH_QUEUED"]);
            WaitUntil(() => achievements.IsLoaded, 3);

            logs.Clear();
            achievements.Report("ACH_DONE");
            achievements.Report("ACH_NEW");
            // An already complete achievement is not sent again, and a new one is sent exactly
            // once.
            Assert.Equal(new[] { "[social] achievement ACH_NEW 100%" }, logs.Where(l => l.StartsWith("[social] achievement")));
            Assert.Equal(100, Social.StandInProgress["ACH_NEW"]);
        }

        [Fact]
        public void Highscore_online_button_opens_the_leaderboard_only_when_signed_in()
        {
            Social.StandInFailNextLogin = "offline";
            BootLogged();
            // The highscore screen signs in again on opening, so that attempt is made to fail too.
            Social.StandInFailNextLogin = "offline";
            Run("click Highscore");
            Wait(1.5f);
            // Not signed in, the online button opens no leaderboard.
            Run("click Online");
            Assert.DoesNotContain(logs, l => l.StartsWith("[social] leaderboard"));
            Run("click Back");
            Find<SocialLogin>().Authenticate();
            Wait(1.5f);
            Run("click Highscore");
            Run("click Online");
            Assert.Contains(logs, l => l.StartsWith("[social] leaderboard screen"));
        }

        [Theory]
        [InlineData("Dice5", "RulesEU", "LEADERBOARD_ID_EU_HIGHSCORE")]
        [InlineData("Dice6", "RulesUS", "LEADERBOARD_ID_US_YATZY_HIGHSCORE")]
        public void A_finished_online_game_reports_its_score_to_the_leaderboard_of_its_dice_and_rules(string dice, string rules, string board)
        {
            Boot();
            // A one-player same-device game is started with the chosen dice and rules.
            foreach (string button in new[] { "NewGame", "SameDevice", "Players1", dice, rules, "Start" }) Run("click " + button);
            WaitUntil(() => Find<YatzyGUIController>() != null, 5);
            Frames(2);
            // The game over of an online game: the local player's score goes to the leaderboard, not the local table.
            YatzyGameConfig.LazyInstantiate().networkGame = true;
            // Invoke with a delay of 0 runs ShowGameOver on the next frame.
            Find<YatzyGUIController>().Invoke("ShowGameOver", 0);
            Frames(1);
            // Exactly one score goes out, to the board matching the dice and rules. It is 0
            // because no row was filled.
            Assert.Equal(new[] { new KeyValuePair<string, long>(board, 0) }, Social.StandInScores);
            // The score is not added to the local highscore table.
            Assert.Null(new HighScoresStorage().GetEntry(dice == "Dice5", rules == "RulesUS", 1));
        }

        [Theory]
        [InlineData(PurchaseFailureReason.PaymentDeclined, "The payment was declined.")]
        [InlineData(PurchaseFailureReason.Unknown, "Something went wrong with the purchase.")]
        [InlineData(PurchaseFailureReason.UserCancelled, null)]
        public void A_refused_purchase_shows_its_message(PurchaseFailureReason reason, string message)
        {
            StandInStore.FailureReason = reason;
            Boot();
            Run("click Shop");
            Assert.Contains("Buy [button] Buy $0.99", Run("show"));
            Run("click Buy");
            string shop = Run("show");
            // A cancelled purchase shows no ErrorText; the other failure reasons each show their
            // own message.
            Assert.Equal(message != null, shop.Contains("ErrorText: " + message));
            // After the failure the working text is gone and Buy is offered again.
            Assert.DoesNotContain("WorkingText", shop);
            Assert.Contains("Buy [button]", shop);
            Assert.False(Find<YatzyIAP>().IsRemoveAdsPurchased());
            Assert.Empty(errors);
        }

        [Fact]
        public void The_working_spinner_turns_on_every_restore()
        {
            Boot();
            Run("click Shop");
            IAPController shop = Find<IAPController>();
            // The spinner is the CountDownTimer under workingAnimation; it is searched for even
            // while inactive.
            Transform spinner = shop.workingAnimation.GetComponentInChildren<CountDownTimer>(true).transform;
            for (int restore = 0; restore < 2; restore++)
            {
                Run("click RestorePurchase");
                float angle = spinner.localEulerAngles.z;
                Wait(0.5f);
                Assert.True(shop.workingAnimation.gameObject.activeSelf);
                // The spinner must turn within half a second on every restore, not only the first.
                Assert.NotEqual(angle, spinner.localEulerAngles.z);
                Wait(0.6f);
                // The working animation hides again by 1.1 s, so the next restore has to switch it
                // back on.
                Assert.False(shop.workingAnimation.gameObject.activeSelf);
            }
            Assert.Contains("RestorePurchase [button]", Run("show"));
        }

        [Fact]
        public void An_owned_product_hides_the_shops_buttons_and_shows_no_ads()
        {
            StandInStore.MarkOwned(YatzyIAP.RemoveAdsProductId);
            // The ad share is set to 1, so without the purchase every scene change would show an
            // ad.
            RemoteSettings.StandInSet("Unity_Ads", 1f);
            BootLogged();
            Run("click Shop");
            Frames(1);
            string shop = Run("show");
            Assert.Contains("PurchasedText: Already purchased", shop);
            Assert.DoesNotContain("Buy [button]", shop);
            Assert.DoesNotContain("RestorePurchase", shop);

            GUIAdController ads = Find<GUIAdController>();
            for (int i = 0; i < 10; i++) { ads.StartShowAdd("Highscore"); Frames(2); }
            // An owned product suppresses every ad, yet the highscore scene still loads.
            Assert.DoesNotContain(logs, l => l.StartsWith("[ads] show"));
            Assert.NotNull(Find<HighscoreController>());
        }

        /// <summary>Calls StartShowAdd, each time for another scene; returns how many calls showed an ad first.</summary>
        static int CountAds(int calls)
        {
            GUIAdController ads = Find<GUIAdController>();
            int shown = 0;
            for (int i = 0; i < calls; i++)
            {
                // Alternating scenes makes every call a real scene change.
                string scene = i % 2 == 0 ? "Highscore" : "MoreGames";
                ads.StartShowAdd(scene);
                // adShowing is read straight after the call, before the ad has had any frame to
                // finish.
                if (GUIAdController.adShowing) shown++;
                Frames(2);
                // Two frames later the ad is over and the requested scene is active.
                Assert.False(GUIAdController.adShowing);
                Assert.Equal(scene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
            return shown;
        }

        [Fact]
        public void The_ad_share_follows_the_remote_setting_and_a_new_value_clears_the_bag()
        {
            Boot();
            // Half of ten scene changes show an ad.
            Assert.Equal(5, CountAds(10));
            RemoteSettings.StandInSet("Unity_Ads", 0.3f);
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("Unity_Ads", 0));
            // A new remote value is saved in PlayerPrefs and deletes the saved bag under
            // DistributionKey.
            Assert.False(PlayerPrefs.HasKey(GUIAdController.DistributionKey));
            // The counts are exact, not approximate: with 0.3 every ten calls hold exactly three
            // ads, and twenty hold six.
            Assert.Equal(3, CountAds(10));
            Assert.Equal(6, CountAds(20));
        }

        [Theory]
        [InlineData(1f, true)]
        [InlineData(0f, false)]
        public void Starting_a_game_goes_through_the_ad(float share, bool ad)
        {
            BootLogged();
            // The share is set after boot, so it applies to this start.
            RemoteSettings.StandInSet("Unity_Ads", share);
            Run("click NewGame");
            Run("click SameDevice");
            Run("click Start");
            Frames(1);
            // With share 1 the game scene loads after the video; with share 0 it loads directly.
            Assert.Equal(ad, logs.Contains("[ads] show video, then YatzyGame"));
            // The game GUI is loaded within one frame either way, and no ad is left showing.
            Assert.NotNull(Find<YatzyGUIController>());
            Assert.False(GUIAdController.adShowing);
        }
    }
}
