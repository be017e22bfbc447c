/*
 * Exercises single scene scripts. Two tests go through a full game. The rest clear the scene,
 * build objects and components by hand, and advance frame by frame with Engine.Step. Objects whose
 * scripts look up tags or children when they wake are built inactive and switched on only after
 * their children and fields are set.
 */
using System.Linq;
using KingdomDefense;
using UnityEngine;
using Xunit;

namespace KingdomDefense.Tests
{
    // The scripts made to be placed on scene objects.
    [Collection("Engine")]
    public class SceneScriptTests
    {
        [Fact]
        public void LevelStartAimsTheRotateCameraThroughItsRotationScript()
        {
            Game game = Game.New(GameLevelMode.Kid);
            game.Do("click UIBuildSelectUnitButton0", "click UIBuildSelectUnitButton0", "wait 0.6", "tap 1 16", "click StartGameLevelButton");

            Camera rotate = game.Manager.InGameCameras.First(c => c.tag == "RotateCamera");
            Vector3 target = rotate.GetComponent<RotationScript>().targetPos;
            // The rotate camera aims at z = 35 plus the static rotate offset's z, and its parent
            // is moved to that same target.
            Assert.Equal(35 + UpdateCameraPostionWithTouchScript.S_Offset_Rotate_Camera.z, target.z);
            Assert.Equal(target, rotate.transform.parent.position);
        }

        [Fact]
        public void PinchInTheStartMenuZoomsItsCamera()
        {
            Game game = new Game();
            Camera menu = game.Manager.StartMenuCamera;
            float fov = menu.fieldOfView;

            // Fingers closing by 2 pixels a frame are only jitter.
            game.Do("pinch -10");
            Assert.Equal(fov, menu.fieldOfView);
            // A 60-pixel close zooms out by widening the field of view. A 60-pixel open then
            // brings it back below both fov + 20 and 90.
            game.Do("pinch -60");
            Assert.True(menu.fieldOfView > fov);
            game.Do("pinch 60");
            Assert.True(menu.fieldOfView < Mathf.Min(90, fov + 20));
        }

        private static GameObject SceneWithMainCamera()
        {
            Engine.ClearScene();
            GameObject camera = new GameObject("Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // A camera at (0, 10, -10) looking at the origin puts the origin at viewport (0.5,
            // 0.5). The health bar test relies on that.
            camera.transform.position = new Vector3(0, 10, -10);
            camera.transform.LookAt(Vector3.zero);
            return camera;
        }

        [Fact]
        public void HealthBar2DFollowsItsTargetInViewportSpace()
        {
            SceneWithMainCamera();
            GameObject target = new GameObject("Target");
            HealthBar2DTestScript bar = new GameObject("Bar").AddComponent<HealthBar2DTestScript>();
            bar.target = target.transform;

            Engine.Step();
            // The bar's position is its target's viewport point, compared to 3 decimals.
            Assert.Equal(0.5f, bar.transform.position.x, 3);
            Assert.Equal(0.5f, bar.transform.position.y, 3);

            target.transform.position = new Vector3(3, 0, 0);
            Engine.Step();
            // Moving the target to x = 3 shifts its viewport point right of centre.
            Assert.True(bar.transform.position.x > 0.5f);
        }

        [Fact]
        public void MoveCircleTestFindsItsHealthBarAndStepsItsTargetOnce()
        {
            SceneWithMainCamera();
            GameObject mover = new GameObject("Mover");
            // Kept inactive until the tagged HealthBar and Health children and moveTarget exist,
            // so the script finds them when it wakes.
            mover.SetActive(false);
            GameObject bar = new GameObject("HealthBar");
            bar.tag = "HealthBar";
            bar.transform.SetParent(mover.transform);
            GameObject health = new GameObject("Health");
            health.tag = "Health";
            health.transform.SetParent(bar.transform);
            GameObject target = new GameObject("Target");
            MoveCircleTest script = mover.AddComponent<MoveCircleTest>();
            script.moveTarget = target;
            mover.SetActive(true);

            Engine.Step();
            Engine.Step();
            // After two Steps the target has moved back only once, at 3 units per second, so its z
            // is -3 × FrameTime.
            Assert.Equal(-3f * Engine.FrameTime, target.transform.position.z, 4);
            // Reflection reads the private field by its exact spelling, so renaming that field
            // breaks this test.
            Assert.Same(health, typeof(MoveCircleTest).GetField("healtIndicatorObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(script));
        }

        [Fact]
        public void PlayGUI3DrawsOneButtonPerContent()
        {
            Engine.ClearScene();
            PlayGUI3 gui = new GameObject("Gui").AddComponent<PlayGUI3>();
            gui.transforms = new Transform[0];
            gui.GUIContents = new[] { new GUIContent("Attack"), new GUIContent("Defend") };

            // The queued press for "Defend" is no longer pending after the frame in which PlayGUI3
            // drew its buttons.
            GUILayout.Press("Defend");
            Engine.Step();
            Assert.False(GUILayout.Button(new GUIContent("Defend")));
        }

        [Fact]
        public void OnTargetEffectStartsWithItsParticleHidden()
        {
            Engine.ClearScene();
            GameObject effect = new GameObject("Effect");
            GameObject particle = new GameObject("Particle");
            particle.transform.SetParent(effect.transform);
            effect.AddComponent<AttackParticleSystemOnTargetEffect>();

            Engine.Step();
            Engine.Step();
            // The child named Particle is switched off after two frames.
            Assert.False(particle.activeSelf);
        }

        [Fact]
        public void PlayerUnitDataStructurePlacesACopyOfTheResource()
        {
            Engine.ClearScene();
            // The constructor places a copy of the named resource, which gets Unity's "(Clone)"
            // suffix, at the given point in the scene.
            PlayerUnitDataStructureScript data = new PlayerUnitDataStructureScript("UnitTracker", new Vector3(3, 0, 4));

            Assert.Equal("UnitTracker(Clone)", data.PlayerUnitObj.name);
            Assert.Equal(new Vector3(3, 0, 4), data.PlayerUnitObj.transform.position);
            Assert.Contains(data.PlayerUnitObj, Engine.SceneObjects());
        }
    }
}
