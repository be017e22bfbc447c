/*
 * Plays whole games through the Game and Bot drivers and checks the outcome in both game state and
 * the texts of the game-over panel. The Engine collection keeps these tests from running in
 * parallel with each other. The tests cover a won Kid game, a lost Kid game, and the War Lord
 * fight after the last Normal level, including his clone ability.
 */
using System.Linq;
using System.Reflection;
using KingdomDefense;
using UnityEngine;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class WholeGameTests
    {
        [Fact]
        public void SpendingTheGoldOnUnitsWinsAKidGame()
        {
            Game game = Game.New(GameLevelMode.Kid);

            Assert.True(Bot.Play(game, true));
            // Winning leaves the level counter at 19, which matches the count in the statistics
            // text.
            Assert.Equal(19, game.Player._CurrentLevel);
            // The wait gives the game-over panel time to fill in before its texts are read.
            game.Do("wait 5");
            Assert.Equal("Congratulations !!! (Kid Mode)", game.Text("GameOverPanel/HeadingText"));
            Assert.StartsWith("Completed all 19 levels", game.Text("StatisticScrollView/Viewport/Content/Text"));
            Assert.True(game.Shown("GameOverPanel/TotalScoreValueText"));
        }

        [Fact]
        public void BuildingNothingLosesAKidGame()
        {
            Game game = Game.New(GameLevelMode.Kid);

            Assert.False(Bot.Play(game, false));
            Assert.True(game.Player._GameOver);
            // A fallen King regenerates no more.
            float health = game.Player.GetKingScript()._currentHealth;
            game.Do("wait 5");
            Assert.True(game.Player.GetKingScript()._currentHealth <= health);
            Assert.Equal("Game Over !!! (Kid Mode)", game.Text("GameOverPanel/HeadingText"));
            Assert.Equal("You have failed your mission. Try again next time.", game.Text("GameOverPanel/DescriptionText"));
        }

        [Fact]
        public void TheWarLordComesAfterTheLastLevelAndHisDeathWinsTheGame()
        {
            Game game = Game.New(GameLevelMode.Normal);
            Bot.Build(game, new[] { "1 16", "-3 16", "5 16" }.AsEnumerable().GetEnumerator(), 3);
            // Setting the level one below the total makes the next started level the last one.
            game.Player._CurrentLevel = game.Player._TotalLevel - 1;
            game.Do("wait 4.5", "click StartGameLevelButton", "wait 2");
            // Zeroing every creep's health clears the level without fighting.
            foreach (var creep in game.Manager._CreepLevelUnits)
                creep.GetComponent<GameBaseUnitScript>()._currentHealth = 0;
            game.Do("wait 5");

            // After the last level the War Lord exists, is tracked among the creeps, and the game
            // is still running.
            Assert.NotNull(game.Player._WarLordUnit);
            Assert.Contains(game.Player._WarLordUnit, game.Manager._CreepLevelUnits);
            Assert.Equal(GameStatusMode.InGame, game.Manager._gameStatusMode);

            // With its mana full the War Lord splits into two clones, one on each side.
            GameObject lord = game.Player._WarLordUnit;
            CloneForDarkLord cloner = lord.GetComponent<CloneForDarkLord>();
            // _currentMana is not public on CastAbility, so it is set through reflection.
            typeof(CastAbility).GetField("_currentMana", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cloner, 45f);
            cloner.Attack();
            // Clones are found by their name prefix with the lord himself excluded, and they are
            // sorted by x so the comparison does not depend on spawn order.
            float[] xs = Engine.SceneObjects().Where(g => g != lord && g.name.StartsWith("WarLordBruce")).Select(g => g.transform.position.x).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { lord.transform.position.x - 2, lord.transform.position.x + 2 }, xs);

            // Killing the War Lord alone must be enough to win.
            game.Player._WarLordUnit.GetComponent<GameBaseUnitScript>()._currentHealth = 0;
            game.Do("wait 5");
            Assert.True(game.Player._Winning);
            Assert.Equal("Congratulations !!! (Normal Mode)", game.Text("GameOverPanel/HeadingText"));
        }
    }
}
