// Texts in the chosen language (term table I2Languages.csv) and switching language from the main menu.
using System.Globalization;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using YatzyHost;

namespace YatzyTests
{
    public class LanguagesTests : Harness
    {
        /// <summary>
        /// Captured when the test object is built, before any test changes it, so Dispose can put
        /// the machine language back; without it, later tests would boot in whatever language the
        /// last test set.
        /// </summary>
        readonly CultureInfo culture = CultureInfo.CurrentUICulture;

        public override void Dispose()
        {
            CultureInfo.CurrentUICulture = culture;
            base.Dispose();
        }

        /// <summary>Boots the host on a machine with that language (German: not in the table).</summary>
        void Start(string machine = "de-DE")
        {
            // Set before Boot because the start language is chosen while booting: a de-DE machine
            // falls back to English and sv-SE gives Swedish, as the last theory shows.
            CultureInfo.CurrentUICulture = new CultureInfo(machine);
            Boot();
        }

        /// <summary>
        /// Looked up anew on each call, so after a restart it returns the dropdown of the new boot.
        /// </summary>
        static Dropdown LanguageDropdown() { return Host.Find("Language").GetComponent<Dropdown>(); }

        /// <summary>
        /// The null row clicks no language button, so the de-DE machine stays in English; the
        /// second row switches to Swedish first, and every later screen must follow it.
        /// </summary>
        [Theory]
        [InlineData(null, "Buy $0.99", "The payment was declined.", "Chip (robot)", "Well played!", "73 points", "Winners: 2")]
        [InlineData("LanguageSwedish", "Köp $0.99", "Betalningen nekades.", "Chip (dator)", "Snyggt!", "73 poäng", "Vinnare: 2")]
        public void Shop_robot_names_chat_and_game_over_follow_the_language(string button, string buy, string declined, string robot,
            string chat, string points, string winners)
        {
            Start();
            if (button != null) Run("click " + button);

            // The Buy click ends in a declined payment, so the shop shows both the translated
            // button label and the translated error.
            Run("click Shop");
            Wait(1);
            Run("click Buy");
            Wait(2);
            string shop = Run("show");
            Assert.Contains("Buy [button] " + buy, shop);
            Assert.Contains("ErrorText: " + declined, shop);
            Run("click Back");
            Wait(1);

            Run("click NewGame");
            Wait(1);
            // The third seat of the setup screen holds a robot, and its name carries the
            // translated robot word.
            Assert.Contains("Player3Name [input] " + robot, Run("show"));
            Run("click Online");
            Run("click Start");
            // The player list row exists only once the online game has started, so the chat check
            // waits for it.
            WaitUntil(() => Find<PlayerListObject>() != null);
            Run("click ChatButton");
            Run("click ChatWellPlayed");
            Assert.Equal(chat, Find<PlayerListObject>().chatText.text);

            YatzyGUIController controller = Find<YatzyGUIController>();
            var sprites = new[] { Make.Sprite("a"), Make.Sprite("b") };
            // Called directly with fixed data. On the single-winner panel only the top score gets
            // the translated points word and the second stays a bare 50. The 73–73 tie on the
            // multi-winner panel puts the translated winner count in the banner.
            controller.gameOverPanel.ShowGameOverPanel(sprites, new[] { "Linda", "John" }, new[] { 73, 50 }, 0, 0, 1);
            Assert.Equal(points, controller.gameOverPanel.P1Score.text);
            Assert.Equal("50", controller.gameOverPanel.P2Score.text);
            controller.gameOverMultiWinnersPanel.ShowGameOverPanel(sprites, new[] { "Linda", "John" }, new[] { 73, 73 }, 0, 0, 2);
            Assert.Equal(winners, controller.gameOverMultiWinnersPanel.BannerLabel.text);
            Assert.Empty(errors);
        }

        [Fact]
        public void Dropdown_lists_the_languages_and_switches_SetLanguage_refuses_an_unknown_one()
        {
            Start();
            Dropdown dropdown = LanguageDropdown();
            // The options follow the term table's languages, and the de-DE machine starts on index
            // 0, English.
            Assert.Equal(new[] { "English", "Swedish" }, dropdown.options.Select(o => o.text));
            Assert.Equal(0, dropdown.value);

            Run("select Language 1");
            Assert.Equal("Swedish", LocalizationManager.CurrentLanguage);
            Assert.Equal("Snyggt!", LocalizationManager.GetTranslation("YatzyGame_ChatWellPlayed"));

            // A SetLanguage aimed at a name the table lacks: ApplyLanguage must leave Swedish in
            // place.
            var unknown = new GameObject("Klingon").AddComponent<SetLanguage>();
            unknown._Language = "Klingon";
            unknown.ApplyLanguage();
            Assert.Equal("Swedish", LocalizationManager.CurrentLanguage);

            Run("click LanguageEnglish");
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
            Assert.Empty(errors);
        }

        [Fact]
        public void ToggleLanguage_sets_the_next_language_every_3_seconds_and_wraps()
        {
            Start();
            // After the click the language changes every 3 s. It is still English at 2.8 s,
            // Swedish at 3.2 s, and English again at 6.2 s, since with two languages the one after
            // the last is the first.
            Run("click CycleLanguages");
            Wait(2.8f);
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
            Wait(0.4f);
            Assert.Equal("Swedish", LocalizationManager.CurrentLanguage);
            Wait(3f);
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
        }

        // The start language: the last switch (kept over a restart), else the machine's language when the table has it, else English.
        [Theory]
        [InlineData("sv-SE", null, "Swedish", "Swedish")]
        [InlineData("de-DE", null, "English", "English")]
        [InlineData("sv-SE", "0", "Swedish", "English")]
        [InlineData("de-DE", "1", "English", "Swedish")]
        public void Start_language_is_the_saved_one_else_the_machines_else_English(string machine, string select, string first, string restarted)
        {
            // Trace of the rows: sv-SE with no pick gives Swedish on both boots, and de-DE gives
            // English. Picking index 0 on sv-SE makes the second boot English, and index 1 on
            // de-DE makes it Swedish, so a pick outranks the machine.
            Start(machine);
            Assert.Equal(first, LanguageDropdown().captionText.text);
            if (select != null) Run("select Language " + select);

            // Engine.Reset followed by Start is the restart; the caption and LocalizationManager
            // must both show the language after it.
            Engine.Reset();
            Start(machine);
            Assert.Equal(restarted, LanguageDropdown().captionText.text);
            Assert.Equal(restarted, LocalizationManager.CurrentLanguage);
        }
    }
}
