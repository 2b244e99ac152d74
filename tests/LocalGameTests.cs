// A full local game of people and computer players, both rule sets and dice counts, on the host's game screen.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace YatzyTests
{
    public class LocalGameTests : Harness
    {
        /// <summary>
        /// Pad rows scored in a five-dice game, in pad order. Indices 0–19 are cast to rows, the
        /// Where drops PAD_SUM through PAD_BONUS, and the three named rows are excluded;
        /// ThreePairsRow, for one, exists only in the six-dice game. The tests play one row per
        /// round, so its length is the number of rounds.
        /// </summary>
        static readonly YatzyPadRows[] FiveDiceRows = Enumerable.Range(0, 20).Select(r => (YatzyPadRows)r)
            .Where(r => r > YatzyPadRows.PAD_BONUS || r < YatzyPadRows.PAD_SUM)
            .Except(new[] { YatzyPadRows.PAD_THREE_PAIRS, YatzyPadRows.PAD_TWO_TIMES_THREE, YatzyPadRows.PAD_ROYAL }).ToArray();

        /// <summary>
        /// Found on every access, because these objects exist only after the game scene has loaded,
        /// and each test boots anew.
        /// </summary>
        static YatzyGUIController Gui { get { return Find<YatzyGUIController>(); } }
        static YatzyGame Game { get { return Find<YatzyGame>(); } }

        /// <summary>Starts a same-device game from the setup screen; seats "H" are people named P1.., "R" robots.</summary>
        void StartGame(string dice, string rules, string seats)
        {
            Boot();
            // Setup clicks in order: for "HHR" the last is Players3, and dice and rules are button
            // names such as Dice5 and RulesEU.
            foreach (string name in new[] { "NewGame", "SameDevice", dice, rules, "Players" + seats.Length }) Run("click " + name);
            for (int i = 0; i < seats.Length; i++)
            {
                // The saved seats of a first run: a woman, a man, two robots; a click moves to the next avatar.
                if (seats[i] != "HHRR"[i]) Run("click Player" + (i + 1) + "Avatar");
                // The names P1, P2, … let the tests map a name back to its seat with n[1] - '1'.
                if (seats[i] == 'H') Run("type Player" + (i + 1) + "Name P" + (i + 1));
            }
            Run("click Start");
            WaitUntil(() => Game != null && Game.gameState == YatzyGameState.PlayerSelection, 10);
        }

        /// <summary>Runs frames until a person may hold dice, throw or pick a row (computer seats play meanwhile).</summary>
        static void WaitForPerson()
        {
            // The bound is large because every computer seat between two people plays a full turn
            // inside this wait.
            WaitUntil(() => Game.gameState == YatzyGameState.PlayerSelection && Gui.players[Game.currentPlayerTurn].isLocalPlayer, 120);
        }

        /// <summary>
        /// First throws if the table has no button for that row.
        /// </summary>
        static void ClickRow(YatzyPadRows row) { Gui.scoreTable.rowButtons.First(b => b.row == row).Click(); }

        /// <summary>
        /// Only active labels count, since the panels hide the labels of seats not in the game;
        /// three players give three names.
        /// </summary>
        static string[] Texts(GameOverPanel panel, System.Func<GameOverPanel, Text[]> texts) { return texts(panel).Where(t => t.gameObject.activeSelf).Select(t => t.text).ToArray(); }

        static int Total(int seat)
        {
            ScoreColumn column = Gui.scoreTable.scoreColumns[seat];
            // Adds every filled cell of the seat's column except the sum row, with an EMPTY cell
            // counting 0; the first test checks that this equals GetTotalScore.
            return Enumerable.Range(0, 20).Where(r => r != (int)YatzyPadRows.PAD_SUM && column.scores[r] != null)
                .Sum(r => column.scores[r].score == ScoreCell.EMPTY ? 0 : column.scores[r].score);
        }

        [Fact]
        public void People_and_a_robot_play_to_the_end_and_only_people_enter_the_highscores()
        {
            // A fixed seed makes the dice, and so the robot's play, the same on every run.
            Random.SetSeed(5);
            StartGame("Dice5", "RulesEU", "HHR");
            YatzyGUIController gui = Gui;
            Assert.Null(YatzyHost.Host.Find("ThreePairsRow"));
            // Every die held: the throw button hides; released again, it shows.
            gui.dice.ForEach(d => d.OnMouseDown());
            Assert.False(gui.throwButtonT.gameObject.activeSelf);
            gui.dice.ForEach(d => d.OnMouseDown());
            Assert.True(gui.throwButtonT.gameObject.activeSelf);

            // The outer loop fixes the row and the inner one the two people, so both score the
            // same row each round; the robot in seat 2 plays inside WaitForPerson.
            foreach (YatzyPadRows row in FiveDiceRows)
                for (int person = 0; person < 2; person++)
                {
                    WaitForPerson();
                    int seat = Game.currentPlayerTurn;
                    Assert.Equal(person, seat);
                    // Die 0 is held after the throw that comes with the turn. The two clicks below
                    // make the second and third throws, so diceThrown reaches 3 and the held face
                    // must not change.
                    gui.dice[0].OnMouseDown();
                    DiceValue held = gui.dice[0].face;
                    for (int t = 2; t <= 3; t++)
                    {
                        gui.ThrowClicked();
                        WaitForPerson();
                    }
                    Assert.Equal(held, gui.dice[0].face);
                    Assert.Equal(3, Game.diceThrown);
                    Assert.False(gui.throwButtonT.button.enabled);
                    ScoreCell cell = gui.scoreTable.scoreColumns[seat].GetScoreRow(row);
                    // The cell previews the game's own value for the row before the click and
                    // keeps exactly that value after it.
                    int expected = Game.CalcVirtualScoreAtRow((int)row);
                    Assert.Equal(expected, cell.virtualScore);
                    ClickRow(row);
                    Assert.Equal(expected, cell.score);
                }

            WaitUntil(() => Game.gameState == YatzyGameState.GameOver, 60);
            // The panel opens a little after the state turns GameOver, hence the second wait.
            WaitUntil(() => gui.gameOverPanel.gameObject.activeSelf || gui.gameOverMultiWinnersPanel.gameObject.activeSelf, 3);
            int[] totals = Enumerable.Range(0, 3).Select(Total).ToArray();
            Assert.Equal(totals, Enumerable.Range(0, 3).Select(gui.scoreTable.GetTotalScore));
            // A tie for first shows the multi-winner panel instead, so the test reads whichever
            // one is active.
            GameOverPanel panel = gui.gameOverPanel.gameObject.activeSelf ? gui.gameOverPanel : gui.gameOverMultiWinnersPanel;
            string[] names = Texts(panel, p => new[] { p.P1Name, p.P2Name, p.P3Name, p.P4Name });
            // Compared sorted: the panel holds the two people and the robot under its own name.
            Assert.Equal(new[] { "P1", "P2", gui.players[2].name }.OrderBy(n => n), names.OrderBy(n => n));
            // Each shown name, mapped to its seat's total, must give the totals in descending
            // order; equal totals pass in either order.
            Assert.Equal(totals.OrderByDescending(s => s), names.Select(n => totals[gui.players.FindIndex(p => p.name == n)]));

            // The local table of five dice, EU rules: both people, best first, and not the robot.
            var storage = new HighScoresStorage();
            // Ranks 1 to 20 of the local table; unused ranks are null or carry an empty name and
            // are skipped.
            var entries = Enumerable.Range(1, 20).Select(i => storage.GetEntry(true, false, i)).Where(e => e != null && e.playername != "").ToArray();
            // Example: totals {180, 210, 190} order the people P2 then P1, and the robot's 190
            // never appears.
            Assert.Equal(new[] { "P1", "P2" }.OrderByDescending(n => totals[n[1] - '1']), entries.Select(e => e.playername));
            Assert.Equal(totals.Take(2).OrderByDescending(s => s), entries.Select(e => e.playerscore));
            // The same-device game counter rose once, and a winning or crowd clip was played.
            Assert.Equal(1, PlayerPrefs.GetInt("hotseatGames"));
            Assert.Contains(AudioSource.PlayedClips, c => c.StartsWith("win") || c.StartsWith("crowd"));
            Assert.Empty(errors);
        }

        [Fact]
        public void Four_computer_players_play_a_six_dice_game_to_its_end_with_no_input()
        {
            // The prefs are written after Boot and then loaded into the config. The scene started
            // directly below therefore gets four computer seats, six dice and US rules without the
            // setup screen.
            Boot();
            PlayerPrefs.SetInt("YatzyGameConfig.numberOfPlayers", 4);
            PlayerPrefs.SetInt("YatzyGameConfig.isFiveDiceGame", 0);
            PlayerPrefs.SetInt("YatzyGameConfig.isUsRules", (int)YatzyGameRules.US);
            for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("YatzyGameConfig.playerType" + i, (int)YatzyPlayerType.Computer);
            YatzyGameConfig.LazyInstantiate().LoadConfig();
            Find<YatzySceneLoader>().LoadScene("YatzyGame");
            // A long bound, because four robots play the whole game with no input.
            WaitUntil(() => Game != null && Game.gameState == YatzyGameState.GameOver, 1200);
            Wait(1.5f);

            YatzyGUIController gui = Gui;
            Assert.NotNull(YatzyHost.Host.Find("ThreePairsRow"));
            for (int seat = 0; seat < 4; seat++)
                Assert.Equal(18, gui.scoreTable.scoreColumns[seat].scores.Count(c => c != null && c.type != YatzyPadRows.PAD_SUM && c.type != YatzyPadRows.PAD_BONUS
                    && c.type != YatzyPadRows.PAD_TOTAL && c.score != ScoreCell.EMPTY));
            GameOverPanel panel = gui.gameOverPanel.gameObject.activeSelf ? gui.gameOverPanel : gui.gameOverMultiWinnersPanel;
            Assert.Equal(4, Texts(panel, p => new[] { p.P1Name, p.P2Name, p.P3Name, p.P4Name }).Length);
            // No person played, so rank 1 of this lookup stays null and no game counts as won.
            Assert.Null(new HighScoresStorage().GetEntry(false, true, 1));
            Assert.Equal(1, PlayerPrefs.GetInt("hotseatGames"));
            Assert.Equal(0, PlayerPrefs.GetInt("hotseatGamesWon"));
            Assert.Empty(errors);
        }

        /// <summary>
        /// With {6, 6, 1}, seats 0 and 1 throw only sixes and tie for first, giving 2 winners; {6,
        /// 1, 1} gives one.
        /// </summary>
        [Theory]
        [InlineData(new[] { 6, 6, 1 }, 2)]
        [InlineData(new[] { 6, 1, 1 }, 1)]
        public void Ties_for_first_place_make_several_winners_and_the_panel_lists_the_best_first(int[] seatFaces, int winners)
        {
            StartGame("Dice5", "RulesUS", "HHH");
            YatzyGUIController gui = Gui;
            foreach (YatzyPadRows row in FiveDiceRows)
                for (int seat = 0; seat < 3; seat++)
                {
                    WaitForPerson();
                    // Forces all five dice of this seat to its face with no die held; it returns
                    // true when the throw is accepted.
                    Assert.True(gui.StartRollDice(Enumerable.Repeat(seatFaces[seat], 5).ToArray(), seat, new bool[5]));
                    WaitForPerson();
                    // A row that scores 0 takes a second click.
                    ClickRow(row);
                    ClickRow(row);
                }
            WaitUntil(() => Game.gameState == YatzyGameState.GameOver, 10);
            Wait(1.5f);

            GameOverPanel shown = winners == 1 ? gui.gameOverPanel : gui.gameOverMultiWinnersPanel;
            GameOverPanel hidden = winners == 1 ? gui.gameOverMultiWinnersPanel : gui.gameOverPanel;
            Assert.True(shown.gameObject.activeSelf);
            Assert.False(hidden.gameObject.activeSelf);
            // The table's totals must have exactly as many seats at the maximum as the row says.
            int[] totals = Enumerable.Range(0, 3).Select(gui.scoreTable.GetTotalScore).ToArray();
            Assert.Equal(winners, totals.Count(t => t == totals.Max()));
            string[] names = Texts(shown, p => new[] { p.P1Name, p.P2Name, p.P3Name, p.P4Name });
            // After the winners, names follow descending totals; the winners themselves are
            // compared as a set, since a tie has no fixed order.
            Assert.Equal(new[] { "P1", "P2", "P3" }.OrderByDescending(n => totals[n[1] - '1']).Skip(winners), names.Skip(winners));
            Assert.Equal(new[] { "P1", "P2", "P3" }.OrderByDescending(n => totals[n[1] - '1']).Take(winners).OrderBy(n => n), names.Take(winners).OrderBy(n => n));
            string[] scores = Texts(shown, p => new[] { p.P1Score, p.P2Score, p.P3Score, p.P4Score });
            // The single-winner panel adds the points word to the top score, while the
            // multi-winner panel shows the bare number.
            Assert.Equal(winners == 1 ? totals.Max() + " points" : totals.Max().ToString(), scores[0]);
            if (winners > 1) Assert.Equal("Winners: 2", shown.BannerLabel.text);
            Assert.Empty(errors);
        }

        [Theory]
        [InlineData(1f, true)]
        [InlineData(2.5f, false)]
        public void A_row_that_scores_zero_takes_a_second_click_within_two_seconds_and_a_used_row_is_refused(float gap, bool scored)
        {
            StartGame("Dice5", "RulesEU", "H");
            YatzyGUIController gui = Gui;
            // Faces 1, 2, 3, 4, 6 hold no yatzy, so the Yatzy row would score 0.
            Assert.True(gui.StartRollDice(new[] { 1, 2, 3, 4, 6 }, 0, new bool[5]));
            WaitForPerson();
            ScoreCell yatzy = gui.scoreTable.scoreColumns[0].GetScoreRow(YatzyPadRows.PAD_YATZY);
            // Cleared so that the counts below see only the clips from these clicks.
            AudioSource.PlayedClips.Clear();
            Run("click Yatzy");
            // The first click only warns: the cell stays EMPTY and one fail sound plays.
            Assert.Equal(ScoreCell.EMPTY, yatzy.score);
            Assert.Equal(new[] { "fail" }, AudioSource.PlayedClips.Where(c => c == "fail"));
            // With a 1 s gap the second click confirms 0, and with one seat the round goes from 0
            // to 1. At 2.5 s it counts as a new first click: the cell stays EMPTY, a second fail
            // sound plays and the round stays 0.
            Wait(gap);
            Run("click Yatzy");
            Assert.Equal(scored ? 0 : ScoreCell.EMPTY, yatzy.score);
            Assert.Equal(scored ? 1 : 2, AudioSource.PlayedClips.Count(c => c == "fail"));
            Assert.Equal(scored ? 1 : 0, Game.round);

            if (scored)
            {
                // The next turn: the used row takes no click.
                WaitForPerson();
                Run("click Yatzy");
                Run("click Yatzy");
                // The used row keeps 0 and the turn does not end, so the game is still in
                // PlayerSelection in round 1.
                Assert.Equal(0, yatzy.score);
                Assert.Equal(YatzyGameState.PlayerSelection, Game.gameState);
                Assert.Equal(1, Game.round);
            }
            Assert.Empty(errors);
        }
    }
}
