/*
 * Covers the start menu and the build phase before any level runs. A bare Game stays at the start
 * menu in NotReady, while Game.New enters Build with the mode's gold, interest and king health.
 * The tests then check the offer panel, offer confirmation, rerolls, bought interest, info panels,
 * weather and the fake-ads toggle by clicking named buttons and reading panel texts.
 */
using System.Linq;
using KingdomDefense;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class StartAndBuildPhaseTests
    {
        [Fact]
        public void StartShowsTheStartMenu()
        {
            // No mode button is clicked, so the game stays at the start menu.
            Game game = new Game();

            string screen = game.Do("screen");
            Assert.Contains("NewGamePanel/KidButton/Text: Kid Mode", screen);
            Assert.True(game.Shown("StartUpGameCanvas/NewGamePanel"));
            Assert.False(game.Shown("BuildUnitControlPanel/GoldText"));
            Assert.Equal(GameStatusMode.NotReady, game.Manager._gameStatusMode);
        }

        /// <summary>
        /// The columns are mode, starting gold, bank interest and king max health. Normalx2 starts
        /// with 600 gold and interest 2, against 300 and 4 in the other modes.
        /// </summary>
        [Theory]
        [InlineData(GameLevelMode.Kid, 300, 4, 10000)]
        [InlineData(GameLevelMode.Normal, 300, 4, 8000)]
        [InlineData(GameLevelMode.NormalMix, 300, 4, 8000)]
        [InlineData(GameLevelMode.Normalx2, 600, 2, 20000)]
        public void NewGameSetsTheModeAndEntersTheBuildPhase(GameLevelMode mode, int gold, double interest, int kingHealth)
        {
            Game game = Game.New(mode);

            Assert.Equal(gold, game.Player._TotalCurrentGoldValue);
            Assert.Equal(interest, game.Player._BankInterest);
            Assert.Equal(kingHealth, game.Player.GetKingScript()._maxHealth);
            Assert.Equal(GameStatusMode.Build, game.Manager._gameStatusMode);
            // The gold label holds the whole number, so 300 reads "300".
            Assert.Equal(gold.ToString(), game.Text("BuildUnitControlPanel/GoldText"));
            Assert.StartsWith("Level 1: ", game.Text("BuildUnitControlPanel/LevelInfoText"));
            Assert.False(game.Shown("StartUpGameCanvas/NewGamePanel"));
        }

        [Fact]
        public void OfferPanelOpensAtTheFirstBuildPhaseAndToggles()
        {
            Game game = Game.New(GameLevelMode.Kid);
            Assert.True(game.Shown("BuildUnitPanel/UIBuildSelectUnitButton0"));
            // While the offer panel is open, its toggle reads "Hide Units". Clicking it hides the
            // panel and the label becomes "Show Units".
            Assert.Equal("Hide Units", game.Text("BuildUnitControlButton"));

            game.Do("click BuildUnitControlButton");
            Assert.False(game.Shown("BuildUnitPanel/UIBuildSelectUnitButton0"));
            Assert.Equal("Show Units", game.Text("BuildUnitControlButton"));
        }

        [Fact]
        public void ChoosingAnOfferShowsItsDetailsAndConfirmArmsIt()
        {
            Game game = Game.New(GameLevelMode.Kid);
            // Confirm stays disabled until an offer has been chosen.
            Assert.False(game.Interactable("BuildUnitPanel/BuildActionButton"));

            game.Do("click UIBuildSelectUnitButton0");
            string name = game.Manager._randomPlayerUnitList[0];
            GameBaseUnitScript prefab = game.Manager._playerUnitsFromResource.Select(p => p.GetComponent<GameBaseUnitScript>()).First(u => u._prefabName == name);
            Assert.StartsWith("Name: " + prefab._name, game.Text("UnitInfoPanel/UnitInfoText"));
            Assert.Contains("Gold Cost: " + prefab._goldCost, game.Text("UnitInfoPanel/UnitInfoText"));

            game.Do("click BuildActionButton", "wait 1");
            // Confirming records offer 0 as the selected build button and asks for a tap on the
            // map.
            Assert.Equal(0, game.UI.selectedBuildButtonWithIndex);
            Assert.Equal("Click on the screen to place the selected unit", game.Text("UpgradeUnitInfoText"));
            Assert.False(game.Shown("BuildUnitPanel/UIBuildSelectUnitButton0"));
        }

        [Fact]
        public void RerollStopsAtTheLimit()
        {
            Game game = Game.New(GameLevelMode.Kid);
            // A Kid game allows one reroll. After it, the count reads 0, the button is disabled,
            // and a further click prints "cannot be clicked".
            Assert.Equal("Reroll(1)", game.Text("RerollButton"));

            game.Do("click RerollButton");
            Assert.Equal("Reroll(0)", game.Text("RerollButton"));
            Assert.False(game.Interactable("RerollButton"));
            Assert.Contains("cannot be clicked", game.Do("click RerollButton"));
        }

        [Fact]
        public void BankInterestCostsFiftyGoldAndNeedsThem()
        {
            Game game = Game.New(GameLevelMode.Normal);

            game.Do("click InterestButton");
            // A Normal game starts at 300 gold and interest 4. One click spends 50 gold, leaving
            // 250, and raises interest to 7, shown as "07.00".
            Assert.Equal("07.00", game.Text("BuildUnitControlPanel/InterestText"));
            Assert.Equal("250", game.Text("BuildUnitControlPanel/GoldText"));

            game.Player._TotalCurrentGoldValue = 40;
            // With 40 gold, less than the 50 needed, the button turns non-interactable after the
            // wait and interest stays at 7.
            game.Do("wait 0.1", "click InterestButton");
            Assert.False(game.Interactable("InterestButton"));
            Assert.Equal(7, game.Player._BankInterest);
        }

        [Fact]
        public void LevelInfoPanelOpensAndCloses()
        {
            Game game = Game.New(GameLevelMode.Kid);

            // The return value of Do holds the screen text printed for the click, which includes
            // the panel message.
            string shown = game.Do("click LevelInfoButton");
            Assert.Contains("LevelInfoPanel/MessageInfoText: Level 1: (Kid Mode)", shown);
            Assert.StartsWith("Level Details", game.Text("LevelInfoPanel/CreepUnitInfoText"));

            // The 1 s wait lets the panel finish closing before it is checked.
            game.Do("click CloseLevelInfoButton", "wait 1");
            Assert.False(game.Shown("LevelInfoPanel"));
        }

        [Fact]
        public void InfoAndCreditPanelsToggle()
        {
            Game game = new Game();

            game.Do("click InfoButton");
            Assert.True(game.Shown("StartUpGameCanvas/InfoPanel"));
            game.Do("click CloseInfoButton", "wait 1");
            Assert.False(game.Shown("StartUpGameCanvas/InfoPanel"));

            game.Do("click CreditButton");
            Assert.True(game.Shown("StartUpGameCanvas/CreditPanel"));
        }

        [Fact]
        public void WeatherButtonMovesToTheNextEffect()
        {
            Game game = Game.New(GameLevelMode.Kid);
            // Weather effect 0 is active at the start. One click switches it off and turns on
            // effect 1.
            Assert.True(game.UI._weatherEffectList[0].activeSelf);

            game.Do("click WeatherButton");
            Assert.False(game.UI._weatherEffectList[0].activeSelf);
            Assert.True(game.UI._weatherEffectList[1].activeSelf);
        }

        [Fact]
        public void FakeAdsToggleSetsTheFlag()
        {
            Game game = Game.New(GameLevelMode.Kid);

            game.Do("click FakeAdsCompleteToggle");
            Assert.True(game.Manager._fakeAdsCompleted);
        }
    }
}
