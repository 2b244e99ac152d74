// The game's rules through YatzyGame, YatzyScoreTable's game flow and YatzyAI on GameObjects.
using System.Linq;
using UnityEngine;
using Xunit;

namespace YatzyTests
{
    /// <summary>
    /// Each test builds its own YatzyGame on bare GameObjects and drives it directly, without
    /// screens. Only YatzyGameConfig is shared between games, and NewGame overwrites the four
    /// config fields it touches.
    /// </summary>
    public class RulesTests : Harness
    {
        /// <summary>
        /// Writes rules, dice count, seats and networkGame into the shared config, then starts the
        /// game. The asserted state proves the start finished within one frame. YatzyAI sits on the
        /// same GameObject, which is how the AI tests find it. Any dice count other than 5 gives a
        /// six-dice game, so passing faces.Length of 6 selects it.
        /// </summary>
        static YatzyGame NewGame(YatzyGameRules rules, int dice, int players = 1)
        {
            YatzyGameConfig cfg = YatzyGameConfig.LazyInstantiate();
            cfg.rules = rules;
            cfg.isFiveDiceGame = dice == 5;
            cfg.numberOfPlayers = players;
            cfg.networkGame = false;
            var go = new GameObject("Game");
            YatzyGame game = go.AddComponent<YatzyGame>();
            go.AddComponent<YatzyAI>();
            // With a zero delay, DoBeginNewGame plus a single frame is enough to reach
            // InitPlayerTurn; a longer delay would fail the assert below.
            game.beginGameDelay = 0;
            game.DoBeginNewGame();
            Frames(1);
            Assert.Equal(YatzyGameState.InitPlayerTurn, game.gameState);
            return game;
        }

        /// <summary>
        /// Casts each int straight to DiceValue, so a face of 0 becomes DiceValue 0; the
        /// out-of-turn test relies on the game refusing that value.
        /// </summary>
        static DiceValue[] D(params int[] faces) { return faces.Select(f => (DiceValue)f).ToArray(); }

        /// <summary>
        /// Rolls the given faces for whoever's turn it is and settles them at once through
        /// DiceFinishRolling(true). When BeginRollDice refuses (wrong seat, wrong dice count, bad
        /// face, or too many throws), it returns false and the roll is never finished.
        /// </summary>
        static bool Throw(YatzyGame game, params int[] faces)
        {
            if (!game.BeginRollDice(D(faces), game.currentPlayerTurn)) return false;
            game.DiceFinishRolling(true);
            return true;
        }

        /// <summary>
        /// One throw, then CalcVirtualScoreAtRow reads what the row would score without filling it.
        /// Traced cases: EU two pairs 2,2,5,5,6 gives 4+10=14, but four fives give 0 because the
        /// pairs must differ. EU house 3,3,3,5,5 sums to 19, while US house is a flat 25. Six-dice
        /// house 6,6,6,5,5,1 gives 18+10=28, with the spare 1 ignored. EU three of a kind with four
        /// 4s counts only three, giving 12.
        /// </summary>
        [Theory]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_ONES, new[] { 1, 1, 2, 3, 1 }, 3)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_SIXS, new[] { 6, 6, 6, 2, 1 }, 18)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_ONE_PAIR, new[] { 5, 5, 6, 6, 1 }, 12)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_TWO_PAIRS, new[] { 2, 2, 5, 5, 6 }, 14)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_TWO_PAIRS, new[] { 5, 5, 5, 5, 6 }, 0)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_THREE_OF_A_KIND, new[] { 4, 4, 4, 4, 1 }, 12)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_FOUR_OF_A_KIND, new[] { 4, 4, 4, 4, 1 }, 16)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_SMALL_STRAIGHT, new[] { 5, 4, 3, 2, 1 }, 15)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_SMALL_STRAIGHT, new[] { 2, 3, 4, 5, 6 }, 0)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_HIGH_STRAIGHT, new[] { 2, 3, 4, 5, 6 }, 20)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_HOUSE, new[] { 3, 3, 3, 5, 5 }, 19)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_HOUSE, new[] { 3, 3, 3, 3, 5 }, 0)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_CHANCE, new[] { 1, 2, 3, 4, 6 }, 16)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_YATZY, new[] { 2, 2, 2, 2, 2 }, 50)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_YATZY, new[] { 2, 2, 2, 2, 1 }, 0)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_THREE_PAIRS, new[] { 1, 1, 3, 3, 6, 6 }, 20)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_TWO_TIMES_THREE, new[] { 2, 2, 2, 5, 5, 5 }, 21)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_ROYAL, new[] { 6, 5, 4, 3, 2, 1 }, 21)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_HOUSE, new[] { 6, 6, 6, 5, 5, 1 }, 28)]
        [InlineData(YatzyGameRules.EU, YatzyPadRows.PAD_YATZY, new[] { 4, 4, 4, 4, 4, 4 }, 50)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_THREE_OF_A_KIND, new[] { 4, 4, 4, 2, 1 }, 15)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_FOUR_OF_A_KIND, new[] { 3, 3, 3, 3, 6 }, 18)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_HOUSE, new[] { 3, 3, 3, 5, 5 }, 25)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_SMALL_STRAIGHT, new[] { 3, 4, 5, 6, 6 }, 30)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_SMALL_STRAIGHT, new[] { 1, 2, 4, 5, 6 }, 0)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_HIGH_STRAIGHT, new[] { 2, 3, 4, 5, 6 }, 40)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_HIGH_STRAIGHT, new[] { 1, 2, 3, 4, 6 }, 0)]
        [InlineData(YatzyGameRules.US, YatzyPadRows.PAD_HIGH_STRAIGHT, new[] { 1, 2, 3, 4, 5, 5 }, 40)]
        public void RowScoresFollowTheRules(YatzyGameRules rules, YatzyPadRows row, int[] faces, int expected)
        {
            // The dice count follows the throw, so six-face rows such as PAD_ROYAL exist only in
            // the six-dice cases.
            YatzyGame game = NewGame(rules, faces.Length);
            Assert.True(Throw(game, faces));
            Assert.Equal(expected, game.CalcVirtualScoreAtRow((int)row));
        }

        /// <summary>
        /// Indexed by YatzyPadRows value. Null entries are skipped, as are rows IsValidChoice
        /// refuses, which leaves 15 throws. These score 105 in the six upper rows, plus the 50
        /// bonus, plus 12+22+18+24+15+20+28+30+50=219 in the rest, giving 374.
        /// </summary>
        static readonly int[][] BestFiveDice =
        {
            new[] { 1, 1, 1, 1, 1 }, new[] { 2, 2, 2, 2, 2 }, new[] { 3, 3, 3, 3, 3 }, new[] { 4, 4, 4, 4, 4 },
            new[] { 5, 5, 5, 5, 5 }, new[] { 6, 6, 6, 6, 6 }, null, null, new[] { 6, 6, 1, 2, 3 }, new[] { 6, 6, 5, 5, 1 },
            null, new[] { 6, 6, 6, 1, 2 }, new[] { 6, 6, 6, 6, 1 }, null, new[] { 1, 2, 3, 4, 5 }, new[] { 2, 3, 4, 5, 6 },
            null, new[] { 6, 6, 6, 5, 5 }, new[] { 6, 6, 6, 6, 6 }, new[] { 3, 3, 3, 3, 3 },
        };

        /// <summary>
        /// Only the two entries after the six upper rows are null, leaving 18 throws. The upper
        /// rows make 126, plus the 50 bonus, and the rest make 309 (including 30 for three pairs,
        /// 33 for 6,6,6,5,5,5 and 21 for the 1 to 6 run), giving 485.
        /// </summary>
        static readonly int[][] BestSixDice =
        {
            new[] { 1, 1, 1, 1, 1, 1 }, new[] { 2, 2, 2, 2, 2, 2 }, new[] { 3, 3, 3, 3, 3, 3 }, new[] { 4, 4, 4, 4, 4, 4 },
            new[] { 5, 5, 5, 5, 5, 5 }, new[] { 6, 6, 6, 6, 6, 6 }, null, null, new[] { 6, 6, 1, 2, 3, 4 }, new[] { 6, 6, 5, 5, 1, 2 },
            new[] { 6, 6, 5, 5, 4, 4 }, new[] { 6, 6, 6, 1, 2, 3 }, new[] { 6, 6, 6, 6, 1, 2 }, new[] { 6, 6, 6, 5, 5, 5 },
            new[] { 1, 2, 3, 4, 5, 6 }, new[] { 1, 2, 3, 4, 5, 6 }, new[] { 1, 2, 3, 4, 5, 6 }, new[] { 6, 6, 6, 5, 5, 1 },
            new[] { 6, 6, 6, 6, 6, 6 }, new[] { 2, 2, 2, 2, 2, 2 },
        };

        [Theory]
        [InlineData(5, 374, 15)]
        [InlineData(6, 485, 18)]
        public void BestThrowOnEveryRowReachesTheMaximumAndEndsTheGame(int dice, int max, int rows)
        {
            YatzyGame game = NewGame(YatzyGameRules.EU, dice);
            // The maximum is checked before any throw, so it must not depend on play.
            Assert.Equal(max, game.GetMaxScore());
            int[][] best = dice == 5 ? BestFiveDice : BestSixDice;
            int filled = 0;
            for (int r = 0; r < best.Length; r++)
            {
                // The row order of the table and the enum must match, or best[r] would be thrown
                // at the wrong row.
                if (best[r] == null || !game.IsValidChoice(0, (YatzyPadRows)r)) continue;
                Assert.True(Throw(game, best[r]));
                // Every table throw must reach the row's own maximum, which is why the last two
                // sixes-only and threes-only throws still score the most their rows allow.
                Assert.Equal(game.GetMaxInsertScoreAtRow(r), game.CalcVirtualScoreAtRow(r));
                // Filling a row ends the single player's turn, so each row starts with a fresh
                // first throw.
                Assert.True(game.DoPlayerAction((YatzyPadRows)r, true));
                filled++;
                // The game must wait for the next turn until the last row is filled; only that
                // last insertion may switch to GameOver.
                if (filled < rows) Assert.Equal(YatzyGameState.InitPlayerTurn, game.gameState);
            }
            Assert.Equal(rows, filled);
            Assert.Equal(YatzyGameState.GameOver, game.gameState);
            // Under EU rules a full-scoring upper half earns a bonus of 50.
            Assert.Equal(50, game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_BONUS));
            Assert.Equal(max, game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_TOTAL));
        }

        [Fact]
        public void TurnsPassBetweenSeatsAndRefuseMovesOutOfTurn()
        {
            YatzyGame game = NewGame(YatzyGameRules.US, 5, players: 2);
            // Nothing has been thrown yet, so even seat 0 cannot fill a row.
            Assert.False(game.DoPlayerAction(YatzyPadRows.PAD_CHANCE, true));
            // Seat 1 is refused because it is seat 0's turn.
            Assert.False(game.BeginRollDice(D(1, 2, 3, 4, 5), 1));
            // Four dice are refused in a five-dice game.
            Assert.False(game.BeginRollDice(D(1, 2, 3, 4), 0));
            // A DiceValue of 0 is not a face.
            Assert.False(game.BeginRollDice(D(0, 2, 3, 4, 5), 0));
            Assert.True(Throw(game, 1, 1, 1, 2, 2));
            Assert.True(Throw(game, 1, 1, 1, 2, 2));
            Assert.True(Throw(game, 1, 1, 1, 2, 2));
            // A fourth throw in the same turn is refused, and diceThrown stays at 3.
            Assert.False(game.BeginRollDice(D(1, 1, 1, 2, 2), 0));
            Assert.Equal(3, game.diceThrown);
            // PAD_ROYAL is a row this five-dice game refuses.
            Assert.False(game.DoPlayerAction(YatzyPadRows.PAD_ROYAL, true));
            Assert.True(game.DoPlayerAction(YatzyPadRows.PAD_HOUSE, true));
            // The turn passes to seat 1, but round stays 0 until every seat has played.
            Assert.Equal(1, game.currentPlayerTurn);
            Assert.Equal(0, game.round);
            // A single throw is enough before inserting, and five sixes may be put in house
            // whatever it scores.
            Assert.True(Throw(game, 6, 6, 6, 6, 6));
            Assert.True(game.DoPlayerAction(YatzyPadRows.PAD_HOUSE, true));
            // After the last seat the turn wraps to seat 0 and round becomes 1.
            Assert.Equal(0, game.currentPlayerTurn);
            Assert.Equal(1, game.round);
            Assert.True(Throw(game, 2, 2, 3, 3, 4));
            // Seat 0 has already filled house, so the row is refused even with a fresh throw.
            Assert.False(game.DoPlayerAction(YatzyPadRows.PAD_HOUSE, true));
        }

        /// <summary>
        /// The upper throws give 3+6+9+12+15=45. Two sixes add 12 for a sum of 57, which earns no
        /// bonus. Three sixes add 18 for exactly 63, which earns the US bonus of 35. This shows the
        /// threshold is reached at 63, not only above it.
        /// </summary>
        [Fact]
        public void BonusNeedsTheUpperThreshold()
        {
            YatzyGame game = NewGame(YatzyGameRules.US, 5);
            int[][] upper = { new[] { 1, 1, 1, 2, 2 }, new[] { 2, 2, 2, 1, 1 }, new[] { 3, 3, 3, 1, 1 }, new[] { 4, 4, 4, 1, 1 }, new[] { 5, 5, 5, 1, 1 } };
            for (int r = 0; r < upper.Length; r++)
            {
                // Return values are ignored here; only the final sums are checked.
                Throw(game, upper[r]);
                game.DoPlayerAction((YatzyPadRows)r, true);
            }
            Throw(game, 6, 6, 1, 1, 1);
            game.DoPlayerAction(YatzyPadRows.PAD_SIXS, true);
            Assert.Equal(0, game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_BONUS));
            // A fresh game, because every upper row of the first one is already filled.
            game = NewGame(YatzyGameRules.US, 5);
            for (int r = 0; r < upper.Length; r++)
            {
                Throw(game, upper[r]);
                game.DoPlayerAction((YatzyPadRows)r, true);
            }
            Throw(game, 6, 6, 6, 1, 1);
            game.DoPlayerAction(YatzyPadRows.PAD_SIXS, true);
            Assert.Equal(63, game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_SUM));
            Assert.Equal(35, game.CalcVirtualScoreAtRow((int)YatzyPadRows.PAD_BONUS));
        }

        [Fact]
        public void AITakesADifficultPickAndHoldsTheMostCommonFace()
        {
            YatzyGame game = NewGame(YatzyGameRules.EU, 5);
            YatzyAI ai = Find<YatzyAI>();
            Throw(game, 5, 5, 5, 5, 5);
            // With five of a kind and every row open, the AI must choose yatzy over any upper row.
            Assert.Equal(YatzyPadRows.PAD_YATZY, ai.PickRowForScoreInsertion(0));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, ai.holdAIDice(0));
            game.DoPlayerAction(YatzyPadRows.PAD_YATZY, true);
            Throw(game, 6, 2, 6, 3, 6);
            // Only the three sixes at positions 0, 2 and 4 are held. The result is sorted because
            // the AI's order is not fixed.
            Assert.Equal(new[] { 0, 2, 4 }, ai.holdAIDice(0).OrderBy(i => i).ToArray());
        }

        [Fact]
        public void AITakesTheHigherOfTiedFaces_AndOneDieMakesNoTopRowGoal()
        {
            YatzyGame game = NewGame(YatzyGameRules.EU, 5);
            YatzyAI ai = Find<YatzyAI>();
            // Twos and fives appear twice each; the tie goes to the higher face.
            Throw(game, 2, 5, 2, 5, 1);
            Assert.Equal(DiceValue.Five, ai.GetHighestDiceValueWithMostDies());
            // Both the twos and fives rows are open, so the upper-row goal breaks the tie the same
            // way.
            Assert.Equal(DiceValue.Five, ai.GetHighestDiceValueNeededInTopSixWithMostDies(0));
            // Every face once: the open ones row is no goal for a single die, the straight is.
            Throw(game, 1, 2, 3, 4, 5);
            Assert.True(ai.GetGoalDesirabilityAndDiceToHold(0, AIGoal.MANY_OF_ONE_KIND).desirability < 0.95f);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, ai.holdAIDice(0).OrderBy(i => i).ToArray());
        }
    }
}
