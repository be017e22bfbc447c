/*
 * Drives Kid-mode levels with simulated taps, holds, drags, pinches and button clicks, then checks
 * what EnemyControlTracker, the player units and the cameras make of them. InLevel sets the gold,
 * lets Bot.Build place one unit per given cell, starts the level and waits 7 seconds. At turns a
 * world position into the "x z" text that tap and hold take, optionally shifted along z. Panned
 * repeats a command after a drag whenever the engine's reply says its point is off screen. Several
 * tests pause the game around their taps and read fields of the tracker and the units afterward.
 */
using System.Globalization;
using System.Linq;
using KingdomDefense;
using UnityEngine;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class ControlTests
    {
        // A Kid level under way with units built at the given cells.
        private static Game InLevel(params string[] cells)
        {
            return InLevel(Game.New(GameLevelMode.Kid), cells);
        }

        private static Game InLevel(Game game, params string[] cells)
        {
            // Bot.Build stops after cells.Length units, or sooner when it runs out of cells or of
            // offers it can click.
            game.Player._TotalCurrentGoldValue = 2000;
            Bot.Build(game, cells.AsEnumerable().GetEnumerator(), cells.Length);
            game.Do("click StartGameLevelButton", "wait 7");
            return game;
        }

        private static string At(Vector3 p, float dz = 0)
        {
            // The invariant culture keeps a dot as the decimal point on any locale. For example,
            // (1.5, 0, 16) with dz 0 gives "1.5 16".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.z + dz);
        }

        private static EnemyControlTracker Tracker(Game game) { return game.Manager.GetComponent<EnemyControlTracker>(); }

        // A tap or hold as a user makes it: while its point is off screen, the user first pans toward the King.
        private static string Panned(Game game, string command)
        {
            // Allows up to eight extra tries, each after a "drag 0 300". It returns the last
            // reply, which may still say off screen.
            string said = game.Do(command);
            for (int i = 0; i < 8 && said.Contains("is not on screen"); i++)
                said = game.Do("drag 0 300", command);
            return said;
        }

        [Fact]
        public void UnderEachCameraATapSelectsAUnitAndAHoldSendsItThere()
        {
            Game game = InLevel("1 16");
            GameObject unit = game.Manager._playerUnits[0];
            PlayerUnitScript script = unit.GetComponent<PlayerUnitScript>();
            // Just after the start the build cell is out of view, and the engine's reply says so.
            Assert.Equal("1 16 is not on screen now", game.Do("tap 1 16").Trim());

            for (int camera = 0; camera < 3; camera++)
            {
                // Each in-game camera follows the creeps and has the last one in its view.
                Vector3 last = GameManager.S_CurrentCamera.WorldToViewportPoint(game.Manager.GetFurthestCreepFromKing().transform.position);
                Assert.True(last.z > 0 && last.x > 0 && last.x < 1 && last.y > 0 && last.y < 1);
                // The selection is dropped, so this camera's tap has to make it again.
                Tracker(game)._targetPlayerUnit = null;
                // The cameras keep moving, so a user may need a second try on a moving unit.
                for (int i = 0; i < 3 && Tracker(game)._targetPlayerUnit != unit; i++)
                    Panned(game, "tap " + At(unit.transform.position));
                Assert.Same(unit, Tracker(game)._targetPlayerUnit);
                Assert.True(Tracker(game)._targetPlayerUnitUITracker.activeSelf);

                // The target is 3 to the side (+x under camera 1, -x otherwise) and 4 back along
                // z, so 5 away.
                Vector3 target = unit.transform.position + new Vector3(camera == 1 ? 3 : -3, 0, -4);
                float distance = (unit.transform.position - target).magnitude;
                Panned(game, "hold " + At(target) + " 0.5");
                // The recorded click point, flattened to y 0, must lie within 1 of the target.
                Assert.True((new Vector3(script._userClickPosition.x, 0, script._userClickPosition.z) - target).magnitude < 1);
                game.Do("wait 2");
                // After 2 seconds the unit must have covered more than 2 of those 5 units.
                Assert.True((unit.transform.position - target).magnitude < distance - 2);
                // Switches to the next camera before the next round.
                game.Do("click CameraButton");
            }

            // The engine must refuse a hold at 0 40: the error sign shows, then hides within the
            // 1.1-second wait.
            Panned(game, "hold 0 40 0.5");
            Assert.True(Tracker(game)._NoMoveErrorSign.activeSelf);
            game.Do("wait 1.1");
            Assert.False(Tracker(game)._NoMoveErrorSign.activeSelf);
        }

        [Fact]
        public void TapAndHoldOnACreepInRangeFocusesTheUnits()
        {
            // Archers, whose ranges overlap over the creep lane.
            Game game = Game.New(GameLevelMode.Kid);
            // Every offered slot becomes an Archer.
            for (int i = 0; i < game.Manager._randomPlayerUnitList.Count; i++)
                game.Manager._randomPlayerUnitList[i] = "Archer";
            InLevel(game, "1 16", "3 16");
            GameBaseUnitScript first = game.Manager._playerUnits[0].GetComponent<GameBaseUnitScript>();
            GameBaseUnitScript second = game.Manager._playerUnits[1].GetComponent<GameBaseUnitScript>();
            // Waits up to 30 seconds for both archers to list a common living creep.
            for (int i = 0; i < 60 && !(first._attackingEnemyList.Any(GameBaseUnitScript.IsAlive) && second._attackingEnemyList.Intersect(first._attackingEnemyList).Any(GameBaseUnitScript.IsAlive)); i++)
                game.Do("wait 0.5");
            GameObject creep = second._attackingEnemyList.Intersect(first._attackingEnemyList).First(GameBaseUnitScript.IsAlive);

            // Paused, the unit and then the creep are tapped; the other creeps fall so the cameras,
            // which follow the creeps, settle on this one before the hold.
            game.Do("click PauseButton");
            Panned(game, "tap " + At(first.transform.position));
            foreach (GameObject other in game.Manager._CreepLevelUnits.Where(c => c && c != creep))
                other.GetComponent<GameBaseUnitScript>()._currentHealth = 0;
            // The kept creep gets 100000 health so it outlives the archers' attacks until the
            // hold.
            creep.GetComponent<GameBaseUnitScript>()._currentHealth = 100000;
            Panned(game, "tap " + At(creep.transform.position, 0.2f));
            game.Do("click PauseButton", "wait 4");
            Panned(game, "hold " + At(creep.transform.position, 0.2f) + " 0.5");
            Assert.Same(creep, Tracker(game)._targetEnemyForUnitPlayer);
            Assert.Same(creep, first._closestAttackingEnemy);
            Assert.Same(creep, second._closestAttackingEnemy);
            // The focus markers of both archers must be showing.
            Assert.Equal(2, Tracker(game)._diplayPlayerUnitsFocusAttackParitcleSystemObject.Count(m => m.activeSelf));
        }

        [Fact]
        public void TappingACreepTheKingFightsPointsTheKingAtIt()
        {
            Game game = InLevel("1 16");
            // Killing the one unit leaves the King to fight, and the loop waits up to 100 seconds
            // for a living creep in his list.
            game.Manager._playerUnits[0].GetComponent<GameBaseUnitScript>()._currentHealth = 0;
            KingPlayerUnitScript king = game.Player.GetKingScript();
            for (int i = 0; i < 200 && !king._attackingEnemyList.Any(GameBaseUnitScript.IsAlive); i++)
                game.Do("wait 0.5");
            GameObject creep = king._attackingEnemyList.First(GameBaseUnitScript.IsAlive);

            game.Do("click PauseButton");
            Panned(game, "tap " + At(creep.transform.position, 0.2f));
            game.Do("click PauseButton");
            Assert.Same(creep, Tracker(game)._targetEnemyForKing);
            Assert.Same(creep, king._closestAttackingEnemy);
        }

        [Fact]
        public void CameraButtonCyclesTheInGameCameras()
        {
            Game game = InLevel("1 16");
            Camera[] cameras = game.Manager.InGameCameras;
            // Camera 1 is current at the start; each click then advances to 2, then wraps around
            // to 0.
            Assert.Same(cameras[1], GameManager.S_CurrentCamera);

            game.Do("click CameraButton");
            Assert.Same(cameras[2], GameManager.S_CurrentCamera);
            Assert.True(cameras[2].enabled);
            Assert.False(cameras[1].enabled);
            game.Do("click CameraButton");
            Assert.Same(cameras[0], GameManager.S_CurrentCamera);
        }

        [Fact]
        public void DragPansAndPinchZoomsTheCurrentCamera()
        {
            Game game = Game.New(GameLevelMode.Kid);
            Camera build = game.Manager.BuildCamera;
            Vector3 before = build.transform.position;

            // Dragging by -200 must move the build camera toward +x, never past
            // Constants.MAX_MAIN_CAMERA_POSITION.x.
            game.Do("drag -200 0", "wait 0.2");
            Assert.True(build.transform.position.x > before.x + 1);
            Assert.True(build.transform.position.x <= Constants.MAX_MAIN_CAMERA_POSITION.x);

            float fov = build.fieldOfView;
            // A negative pinch must widen the field of view. The last assert bounds it by fov + 80
            // clamped to 5..100, so a fov of 60 gives 100.
            game.Do("pinch -40");
            Assert.True(build.fieldOfView > fov);
            game.Do("wait 0.5", "pinch 40");
            Assert.True(build.fieldOfView < Mathf.Clamp(fov + 80, 5, 100));
        }

        [Fact]
        public void InALevelTheCamerasFollowTheCreeps()
        {
            Game game = InLevel("1 16");
            float z = GameManager.S_CurrentCamera.transform.position.z;

            game.Do("wait 10");
            // After ten seconds the current camera's z must have dropped by more than 1.
            Assert.True(GameManager.S_CurrentCamera.transform.position.z < z - 1);
        }

        [Fact]
        public void HealthBarAndBoostTogglesHideAndShow()
        {
            Game game = InLevel("1 16");
            // Find looks only at direct children, so HealthBar must sit right under the unit.
            GameObject bar = game.Manager._playerUnits[0].transform.Find("HealthBar").gameObject;

            game.Do("click HealthBarToggle");
            Assert.False(bar.activeSelf);
            game.Do("click HealthBarToggle");
            Assert.True(bar.activeSelf);

            // The boost toggle must hide the terrain and show the King's floor, and a second click
            // brings the terrain back.
            game.Do("click PerformanceBoostToggle");
            Assert.True(game.Manager._boostPerformance);
            Assert.False(game.UI._terrain.activeSelf);
            Assert.True(game.UI._KingFloorAndPaddingWithImg.activeSelf);
            game.Do("click PerformanceBoostToggle");
            Assert.True(game.UI._terrain.activeSelf);
        }

        [Fact]
        public void HiddenDebugFieldsTakeNoTextAndKillAllNeedsTheDebugFlag()
        {
            Game game = Game.New(GameLevelMode.Kid);
            float factor = GameManager._adjustPlayerUnitHPFactor;
            // Outside a level the field refuses text, and the static HP factor stays unchanged.
            Assert.Equal("PlayerUnitHPInputField cannot take text now", game.Do("type PlayerUnitHPInputField 2.5").Trim());
            Assert.Equal(factor, GameManager._adjustPlayerUnitHPFactor);

            InLevel(game, "1 16");
            // Without _showExtraDebugInfo the kill-all click must leave living creeps. With the
            // flag set, none may remain alive.
            game.Do("click KillAllButton");
            Assert.Contains(game.Manager._CreepLevelUnits, GameBaseUnitScript.IsAlive);
            game.Manager._showExtraDebugInfo = true;
            game.Do("click KillAllButton");
            Assert.DoesNotContain(game.Manager._CreepLevelUnits, GameBaseUnitScript.IsAlive);
        }
    }
}
