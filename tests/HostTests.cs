// The host builds the scenes and takes typed commands, from the main menu to the first throw of a game.
using System.Linq;
using Xunit;

namespace YatzyTests
{
    public class HostTests : Harness
    {
        [Fact]
        public void Typed_clicks_start_a_same_device_game_from_the_main_menu_and_show_its_first_throw()
        {
            Boot();
            Assert.Contains("MainMenuCanvas/Buttons/NewGame [button] New game", Run("show"));
            foreach (string name in new[] { "NewGame", "SameDevice", "Players2", "Start" }) Run("click " + name);
            WaitUntil(() => Find<YatzyGame>() != null && Find<YatzyGame>().gameState == YatzyGameState.PlayerSelection, 10);
            Wait(1);

            string screen = Run("show");
            int[] dice = screen.Split('\n').Single(l => l.StartsWith("dice: ")).Substring(6).Trim().Split(' ').Select(int.Parse).ToArray();
            Assert.Equal(5, dice.Length);
            Assert.All(dice, d => Assert.InRange(d, 1, 6));
            // The score table shows the candidate scores of the first seat: Chance is the sum of the dice.
            Assert.Contains("GameCanvas/ScoreTable/ChanceRow/Cell 1: " + dice.Sum(), screen);
            Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("/PlayerName: ")));
            Assert.Empty(errors);
        }
    }
}
