// The host's part: the Highscore scene (dice/rules/online tabs, the scrolling table of local scores, back).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace YatzyHost
{
    public static partial class Scenes
    {
        public static void Highscore()
        {
            Canvas canvas = Make.Canvas("HighscoreCanvas");
            Transform root = canvas.transform;
            var controller = canvas.gameObject.AddComponent<HighscoreController>();
            Make.Text("Title", root, "Highscores");

            controller.dices = HighscoreTabs("Dice", root, "FiveDice", "5 dice", "SixDice", "6 dice");
            controller.rules = HighscoreTabs("Rules", root, "RulesEU", "Scandinavian", "RulesUS", "American");
            // Index 0 opens the online leaderboard (enabled when signed in); the local table (1) stays selected.
            controller.gametype = HighscoreTabs("GameType", root, "Online", "Online", "Local", "Local");
            controller.gametype.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(controller.ShowOnlineHighscore);
            controller.dices.onChange.AddListener(controller.UpdateHighscore);
            controller.rules.onChange.AddListener(controller.UpdateHighscore);

            // The scroll view with the table (rows are laid out by its VerticalLayoutGroup) and its scrollbar.
            GameObject scroll = Make.Go("ScrollView", root, typeof(ScrollRect));
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(600, 800);
            GameObject table = Make.Go("Table", scroll.transform, typeof(VerticalLayoutGroup));
            ((RectTransform)table.transform).sizeDelta = new Vector2(600, 0);
            controller.tableRoot = table;
            controller.verticalScrollbar = Make.Add<Scrollbar>("Scrollbar", scroll.transform);

            // Row prefab: date, name, score (read by child index).
            GameObject row = Make.Prefab("HighscoreRow");
            ((RectTransform)row.transform).sizeDelta = new Vector2(500, 60);
            Make.Text("Date", row.transform);
            Make.Text("Name", row.transform);
            Make.Text("Score", row.transform);
            controller.row = row;
            GameObject none = Make.Prefab("NoHighscoreRow");
            ((RectTransform)none.transform).sizeDelta = new Vector2(500, 60);
            Make.Text("Message", none.transform, "No highscores yet");
            controller.rowNoHighscore = none;

            Make.Button("Back", root, "Back", controller.MainMenu);
        }

        /// <summary>A row of two tab buttons (ToggleButtonImg); each needs 3 normal and 3 selected sprites.</summary>
        static ToggleButtonImg HighscoreTabs(string name, Transform parent, string first, string firstLabel, string second, string secondLabel)
        {
            GameObject go = Make.Go(name, parent);
            var tabs = go.AddComponent<ToggleButtonImg>();
            tabs.textColor = Color.gray;
            tabs.selectedTextColor = Color.white;
            tabs.buttonSprite = new[] { Make.Sprite("TabLeft"), Make.Sprite("TabMiddle"), Make.Sprite("TabRight") };
            tabs.selectedButtonSprite = new[] { Make.Sprite("TabLeftSelected"), Make.Sprite("TabMiddleSelected"), Make.Sprite("TabRightSelected") };
            tabs.onChange = new UnityEvent();
            Make.Button(first, go.transform, firstLabel);
            Make.Button(second, go.transform, secondLabel);
            return tabs;
        }
    }
}
