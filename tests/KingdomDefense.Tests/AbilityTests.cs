using System.Linq;
using KingdomDefense;
using UnityEngine;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class AbilityTests
    {
        // A Kid level whose one unit has fallen, so the King fights alone with his spell panel open.
        private static Game KingFightsAlone()
        {
            Game game = Game.New(GameLevelMode.Kid);
            game.Do("click UIBuildSelectUnitButton0", "click UIBuildSelectUnitButton0", "wait 0.6", "tap 1 16", "click StartGameLevelButton", "wait 2");
            game.Manager._playerUnits[0].GetComponent<GameBaseUnitScript>()._currentHealth = 0;
            KingPlayerUnitScript king = game.Player.GetKingScript();
            for (int i = 0; i < 300 && !(king._isAttacking && king._attackingEnemyList.Count(GameBaseUnitScript.IsAlive) > 1); i++)
                game.Do("wait 0.2");
            return game;
        }

        [Fact]
        public void ACreepSpellFromTheConfigIsOnEveryCreepOfItsLevelWithItsDrawnValue()
        {
            Game game = Game.New(GameLevelMode.Kid);
            CreepSpellForLevelDocument level1 = game.Manager._creepSpellForLevelList.First(d => d.PhysicalLevel == 1);
            level1.SelectedSpellIndex = 0;
            SpellDocument spell = level1.SpellList[0];
            Assert.Equal("CreepEvasionAbility", spell.SpellName);
            game.Do("click UIBuildSelectUnitButton0", "click UIBuildSelectUnitButton0", "wait 0.6", "tap 1 16");
            Assert.Equal("Name/Ability: " + game.Manager._creepsUnitsFromResource[0].GetComponent<CreepUnitScript>()._name + "/" + spell.Description,
                game.Text("BuildUnitControlPanel/LevelNameText"));

            game.Do("click StartGameLevelButton", "wait 2");
            GameObject[] creeps = game.Manager._CreepLevelUnits.Where(c => c.name.StartsWith("LevelCreep")).ToArray();
            Assert.NotEmpty(creeps);
            Assert.All(creeps, c => Assert.Equal(spell.ActualValueInPercentage, c.GetComponent<CreepEvasionAbility>()._evasionChance));
            Assert.InRange(spell.ActualValueInPercentage, 5, 10);
        }

        [Fact]
        public void KingStompSpendsAChargeStunsTheAttackersAndCoolsDown()
        {
            Game game = KingFightsAlone();
            KingPlayerUnitScript king = game.Player.GetKingScript();
            Assert.True(game.Shown("KingSpellPanel/StompButton"));
            Assert.Equal("Stomp 40", game.Text("StompButton"));

            game.Do("click StompButton");
            Assert.False(game.Interactable("StompButton"));
            for (int i = 0; i < 100 && king._stompSpellCount == 40; i++)
                game.Do("wait 0.1");
            Assert.Equal(39, king._stompSpellCount);
            Assert.Contains(king._attackingEnemyList.Where(GameBaseUnitScript.IsAlive), c => c.GetComponent<GameBaseUnitScript>()._disabledCountDown > 0);

            game.Do("wait 7");
            Assert.True(game.Interactable("StompButton"));
            Assert.Equal("Stomp 39", game.Text("StompButton"));
        }
    }
}
