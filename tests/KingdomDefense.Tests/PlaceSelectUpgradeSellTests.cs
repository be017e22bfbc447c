/*
 * Shares one setup chain. Armed starts a Kid game, finds the prefab whose _prefabName matches
 * offer 0 in _randomPlayerUnitList, and confirms that offer through Arm. Placed then taps cell (3,
 * 4). The assertions compare gold and panel texts against that prefab's _goldCost and _name,
 * counted from the Kid mode's 300 starting gold.
 */
using System.Linq;
using KingdomDefense;
using UnityEngine;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class PlaceSelectUpgradeSellTests
    {
        // Chooses and confirms the first offer.
        private static void Arm(Game game)
        {
            // The 1 s wait lets the offer panel finish hiding, as
            // ChoosingAnOfferShowsItsDetailsAndConfirmArmsIt checks after the same steps.
            game.Do("click UIBuildSelectUnitButton0", "click BuildActionButton", "wait 1");
        }

        // A Kid game with the first offer chosen and confirmed.
        private static Game Armed(out GameBaseUnitScript prefab)
        {
            Game game = Game.New(GameLevelMode.Kid);
            string name = game.Manager._randomPlayerUnitList[0];
            // First throws if no loaded prefab has the offered name.
            prefab = game.Manager._playerUnitsFromResource.Select(p => p.GetComponent<GameBaseUnitScript>()).First(u => u._prefabName == name);
            Arm(game);
            return game;
        }

        private static Game Placed(out GameBaseUnitScript prefab)
        {
            Game game = Armed(out prefab);
            game.Do("tap 3 4");
            return game;
        }

        [Fact]
        public void TappingTheMapPlacesTheChosenUnitAtItsCell()
        {
            GameBaseUnitScript prefab;
            Game game = Placed(out prefab);

            GameObject unit = Assert.Single(game.Manager._playerUnits);
            Assert.Equal(new Vector3(3, 0, 4), unit.transform.position);
            // Placement charges the cost once. A unit costing 120 leaves 300 - 120 = 180.
            Assert.Equal(300 - prefab._goldCost, game.Player._TotalCurrentGoldValue);
            Assert.StartsWith("Build is completed !!!", game.Text("UpgradeUnitInfoText"));
            Assert.True(game.Interactable("SellButton"));
        }

        [Fact]
        public void PlacingChecksGoldTheBuildBoxAndTakenCells()
        {
            GameBaseUnitScript prefab;
            Game game = Placed(out prefab);
            // Opens the offer panel again so a second unit can be armed.
            game.Do("click BuildUnitControlButton");
            Arm(game);

            // (0, 40) lies outside the build area, and (3.5, 3.5) falls in the cell already taken
            // at (3, 4).
            game.Do("tap 0 40");
            Assert.Equal("Can't build there !!!\n", game.Text("UpgradeUnitInfoText"));

            game.Do("tap 3.5 3.5");
            Assert.StartsWith("Can't build there, there is already an existing unit !!!", game.Text("UpgradeUnitInfoText"));

            // Gold is zeroed so that the otherwise valid tap at (-5, 10) can fail only on cost.
            // The unit count stays at one.
            game.Player._TotalCurrentGoldValue = 0;
            game.Do("tap -5 10");
            Assert.Equal("Not enough gold to build !!!\n", game.Text("UpgradeUnitInfoText"));
            Assert.Single(game.Manager._playerUnits);
        }

        [Fact]
        public void TappingAPlacedUnitSelectsItAndOffersItsUpgrade()
        {
            GameBaseUnitScript prefab;
            Game game = Placed(out prefab);
            // Cleared to -1 so that the tap proves selection sets index 0, the first placed unit.
            game.Manager._selectedIndexForExistedPlayerUnit = -1;

            game.Do("tap 3 4");
            Assert.Equal(0, game.Manager._selectedIndexForExistedPlayerUnit);
            Assert.StartsWith("Name: " + prefab._name, game.Text("UnitInfoPanel/UnitInfoText"));
            Assert.StartsWith("[Upgrade Cost: ", game.Text("UpgradeUnitInfoText"));
            Assert.True(game.Interactable("UpgradeUnitButton"));
        }

        [Fact]
        public void UpgradeReplacesTheUnitAndNeedsGold()
        {
            GameBaseUnitScript prefab;
            Game game = Placed(out prefab);
            // The upgrade prefab is the one that shares the placed prefab's _linkName.
            GameBaseUnitScript upgrade = game.Manager._upgradePlayerUnitsFromResource.Select(p => p.GetComponent<GameBaseUnitScript>()).First(u => u._linkName == prefab._linkName);
            double gold = game.Player._TotalCurrentGoldValue;

            game.Do("click UpgradeUnitButton", "wait 0.1");
            Assert.StartsWith("Name: " + upgrade._name, game.Text("UnitInfoPanel/UnitInfoText"));
            Assert.Equal(gold - upgrade._goldCost, game.Player._TotalCurrentGoldValue);
            // The upgrade flags are indexed like _playerUnits, so entry 0 belongs to the first
            // unit.
            Assert.True(game.Manager._hasUpgradePlayerUnitTrackList[0]);
            Assert.Equal(upgrade._name, game.Manager._playerUnits[0].GetComponent<GameBaseUnitScript>()._name);

            // A second unit with no gold left for its upgrade.
            game.Do("click BuildUnitControlButton");
            Arm(game);
            // The first tap at (-3, 4) places the second unit. Once gold is zeroed, the second tap
            // selects it and finds its upgrade unaffordable.
            game.Do("tap -3 4");
            game.Player._TotalCurrentGoldValue = 0;
            game.Do("tap -3 4");
            Assert.StartsWith("Not enough gold to upgrade !!!", game.Text("UpgradeUnitInfoText"));
            Assert.False(game.Interactable("UpgradeUnitButton"));
        }

        [Fact]
        public void SellAsksThenRefundsOrCancels()
        {
            GameBaseUnitScript prefab;
            Game game = Placed(out prefab);

            game.Do("click SellButton");
            // A freshly placed unit is offered its whole _goldCost back. After the sale, gold is
            // back to the 300 it started from.
            Assert.Contains("Refund Gold: " + prefab._goldCost + " (Full refund)", game.Text("SellConfirmPanel/SellConfirmText"));
            game.Do("click SellNoButton", "wait 1");
            Assert.False(game.Shown("SellConfirmPanel"));
            Assert.Single(game.Manager._playerUnits);

            game.Do("click SellButton", "click SellYesButton");
            Assert.Empty(game.Manager._playerUnits);
            Assert.Equal(300, game.Player._TotalCurrentGoldValue);

            // The panel is still closing: a second yes finds nothing selected.
            game.Do("click SellYesButton");
            Assert.Equal("Select a unit to sell.", game.Text("UpgradeUnitInfoText"));
        }
    }
}
