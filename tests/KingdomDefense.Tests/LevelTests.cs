/*
 * Drives whole levels through Game commands. WithOneUnit clicks offer 3 twice and taps cell (1,
 * 16). Each test then starts the level and polls with waits until the manager leaves InGame or a
 * condition holds, before checking combat, bounties, end-of-level rewards, leaks, king bonuses,
 * quit, restart, exit and pause. The "Engine" collection keeps these tests from running in
 * parallel with the other classes in that collection, since they share static engine state.
 */
using System.Linq;
using KingdomDefense;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class LevelTests
    {
        private static Game WithOneUnit(GameLevelMode mode)
        {
            Game game = Game.New(mode);
            // The 0.6 s wait runs before the tap at (1, 16). The end-of-level test later expects
            // the unit back at exactly that cell.
            game.Do("click UIBuildSelectUnitButton3", "click UIBuildSelectUnitButton3", "wait 0.6", "tap 1 16");
            return game;
        }

        [Fact]
        public void StartingALevelBringsCreepsThatFightAndPayBounties()
        {
            Game game = WithOneUnit(GameLevelMode.Kid);
            double gold = game.Player._TotalCurrentGoldValue;

            game.Do("click StartGameLevelButton", "wait 2");
            Assert.Equal(GameStatusMode.InGame, game.Manager._gameStatusMode);
            Assert.NotEmpty(game.Manager._CreepLevelUnits);
            // Every creep starts beyond z = 30, which is farther out than the unit placed at z =
            // 16.
            Assert.All(game.Manager._CreepLevelUnits, c => Assert.True(c.transform.position.z > 30));
            Assert.Contains("LevelCreep", game.Do("world"));

            GameBaseUnitScript unit = game.Manager._playerUnits[0].GetComponent<GameBaseUnitScript>();
            KingPlayerUnitScript king = game.Player.GetKingScript();
            bool damaged = false;
            // Bounded at 300 polls of 0.2 s, so 60 s of game time. The loop stops early once
            // damage has been seen and gold has risen.
            for (int i = 0; i < 300 && !(damaged && game.Player._TotalCurrentGoldValue > gold); i++)
            {
                game.Do("wait 0.2");
                // The |= keeps the flag set once any damage is seen, even if health later returns
                // to full.
                damaged |= unit._currentHealth < unit._maxHealth || king._currentHealth < king._maxHealth;
            }
            Assert.True(damaged);
            Assert.True(game.Player._TotalCurrentGoldValue > gold);
            // The gold label shows the value cut to an integer, so 312.7 gold reads "312".
            Assert.Equal(((int)game.Player._TotalCurrentGoldValue).ToString(), game.Text("GameStatusPanel/GoldText"));
        }

        [Fact]
        public void ALevelEndsWithBonusGoldInterestAndTheNextBuildPhase()
        {
            Game game = WithOneUnit(GameLevelMode.Kid);
            game.Do("click StartGameLevelButton", "wait 2");
            // This poll has no bound and relies on the level ending by itself.
            while (game.Manager._gameStatusMode == GameStatusMode.InGame)
                game.Do("wait 1");

            Assert.Equal(1, game.Player._CurrentLevel);
            Assert.Equal(GameStatusMode.Build, game.Manager._gameStatusMode);
            Assert.Contains("CompleteLevelPanel/MessageInfoText: Complete Level: 1 !!!", game.Do("screen"));
            Assert.True(game.Player._totalGoldGainForInterestForScorePurpose > 0);
            // After the 4 s wait, the unit is expected to be active again at its placed cell, and
            // the info panel to show level 2.
            game.Do("wait 4");
            GameObject unit = game.Manager._playerUnits[0];
            Assert.True(unit.activeSelf);
            Assert.Equal(new Vector3(1, 0, 16), unit.transform.position);
            Assert.Contains("LevelInfoPanel/MessageInfoText: Level 2: (Kid Mode)", game.Do("screen"));
        }

        [Fact]
        public void CreepsKilledWhileNoUnitIsAliveAreLeaks()
        {
            Game game = WithOneUnit(GameLevelMode.Normal);
            game.Do("click StartGameLevelButton", "wait 2");
            // Zeroing the only unit's health means no unit is alive for the rest of the level.
            game.Manager._playerUnits[0].GetComponent<GameBaseUnitScript>()._currentHealth = 0;
            while (game.Manager._gameStatusMode == GameStatusMode.InGame)
                game.Do("wait 1");

            Assert.Equal(0, game.Player._totalCreepKillWithnoLeak);
            Assert.True(game.Player._totalCreepLeaksOverall > 2);
            Assert.True(game.Player._totalGoldLostForLeakForScorePurpose > 0);
        }

        [Fact]
        public void ANormalLeakPastTheFreeOnesIsCutOnce()
        {
            Game game = Game.New(GameLevelMode.Normal);
            // With level 3 and 3 leaks, receiving 100 gold must add 75 to 79.5. That is one cut of
            // 20.5 to 25 percent, not a repeated one.
            game.Player._CurrentLevel = 3;
            game.Player._totalCurrentLevelCreepLeak = 3;
            double gold = game.Player._TotalCurrentGoldValue;

            game.Manager.ReceiveGold(100);
            Assert.InRange(game.Player._TotalCurrentGoldValue - gold, 75, 79.5);
        }

        [Fact]
        public void TheKingGetsLevelBonusesWithAndWithoutAds()
        {
            Game game = Game.New(GameLevelMode.Kid);
            KingPlayerUnitScript king = game.Player.GetKingScript();
            Bot.PlayTo(game, 3);
            // A Kid game starts the king at 10000 max health, so 15000 after level 3 shows a level
            // bonus was applied.
            Assert.Equal(15000, king._maxHealth);

            Bot.PlayTo(game, 6);
            game.Do("wait 4.5", "click StartGameLevelButton");
            Assert.StartsWith("You received BONUSES !!!", game.Text("UnitInfoPanel/UnitInfoText"));

            Bot.PlayTo(game, 9);
            // The ad is set ready with a Finished result. After 0.1 s the message names the extra
            // bonus, and IsReady reports false.
            Advertisement.SetReadyForTest(true, ShowResult.Finished);
            game.Do("wait 0.1");
            Assert.StartsWith("Thanks for Watching\nYou received Extra BONUSES !!!", game.Text("UnitInfoPanel/UnitInfoText"));
            Assert.False(Advertisement.IsReady());
        }

        [Fact]
        public void QuitPanelOpensClosesAndQuits()
        {
            Game game = Game.New(GameLevelMode.Kid);

            game.Do("click QuitButton");
            Assert.True(game.Shown("BuildUnitCanvas/QuitPanel"));
            game.Do("click CloseQuitButton", "wait 1");
            Assert.False(game.Shown("BuildUnitCanvas/QuitPanel"));

            game.Do("click QuitButton", "click ConfirmQuitButton");
            Assert.Equal(GameStatusMode.EndGame, game.Manager._gameStatusMode);
            Assert.Equal("You have quit your mission. Try again next time.", game.Text("GameOverPanel/DescriptionText"));
            Assert.True(game.Shown("GameOverPanel/HeadingText"));
        }

        [Fact]
        public void RestartBuildsTheSceneAgainAndExitEndsTheProgram()
        {
            Game game = Game.New(GameLevelMode.Kid);
            game.Do("click QuitButton", "click ConfirmQuitButton");
            GameManager before = game.Manager;

            game.Do("click RestartButton", "wait 0.1");
            Assert.NotSame(before, game.Manager);
            // The static restart flag and a new GameManager instance show that the scene was built
            // again, back at the start menu.
            Assert.True(GameManager.S_restartGame);
            Assert.True(game.Shown("StartUpGameCanvas/NewGamePanel"));
            game.Do("click NormalButton", "wait 0.1");
            Assert.Equal(GameStatusMode.Build, game.Manager._gameStatusMode);

            game.Do("click QuitButton", "click ConfirmQuitButton", "click ExitButton");
            // ExitButton ends the program by setting Quit on the Host.
            Assert.True(game.Host.Quit);
        }

        [Fact]
        public void PauseStopsGameTimeAndResumeStartsIt()
        {
            Game game = WithOneUnit(GameLevelMode.Kid);
            game.Do("click StartGameLevelButton", "wait 7");

            game.Do("click PauseButton");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Resume", game.Text("PauseButton"));
            // First(c => c) uses UnityEngine.Object's bool conversion to skip creeps that were
            // already destroyed.
            Vector3 creep = game.Manager._CreepLevelUnits.First(c => c).transform.position;
            game.Do("wait 2");
            // With timeScale at 0, a 2 s wait must leave the creep exactly where it was.
            Assert.Equal(creep, game.Manager._CreepLevelUnits.First(c => c).transform.position);

            game.Do("click PauseButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("Pause", game.Text("PauseButton"));
        }
    }
}
