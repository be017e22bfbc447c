// Stand-in for the game's scene file, which is not in the repository: builds in code the objects, components,
// names, tags and layers the scripts look up, fills the inspector fields the scene would, and wires each
// button, toggle and input field to the UIManager handler the scene would.
using System;
using System.Collections.Generic;
using KingdomDefense;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class GameScene
    {
        public const int BuildLayer = 8;

        // What a click on each button, toggle or input field calls.
        public readonly Dictionary<GameObject, Action> Handlers = new Dictionary<GameObject, Action>();
        public GameManager GameManager { get; private set; }
        internal UIManager UI { get; private set; }
        public EventSystem EventSystem { get; private set; }

        public static GameScene Build()
        {
            GameScene scene = new GameScene();
            Engine.LoadScene(scene.Create);
            return scene;
        }

        private static GameObject Obj(string name, Transform parent, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (tag != null)
                go.tag = tag;
            return go;
        }

        private static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Obj(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// A Unity scene hooks each handler onto the Button's own onClick event; here it is kept in
        /// Handlers, and no listener is added to the Button, so only Host.Click runs it.
        /// </summary>
        private GameObject Btn(string name, Transform parent, string label, Action handler)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<Button>();
            if (label != null)
                Label("Text", go.transform, label);
            Handlers[go] = handler;
            return go;
        }

        /// <summary>
        /// A scene's Toggle would pass its new isOn to an onValueChanged listener; here the handler
        /// takes no value, and Host.Click flips isOn before calling it.
        /// </summary>
        private Toggle Tgl(string name, Transform parent, string label, Action handler)
        {
            GameObject go = Obj(name, parent);
            Toggle toggle = go.AddComponent<Toggle>();
            Label("Label", go.transform, label);
            Handlers[go] = handler;
            return toggle;
        }

        /// <summary>
        /// Unity's InputField raises its own value events as text is entered; here the handler gets
        /// no text and runs only when Host.Type calls it after setting the field's text.
        /// </summary>
        private InputField Field(string name, Transform parent, Action handler)
        {
            GameObject go = Obj(name, parent);
            InputField field = go.AddComponent<InputField>();
            Handlers[go] = handler;
            return field;
        }

        private static Camera Cam(string name, string tag, Transform parent, Vector3 position, Vector3 lookAt, float fieldOfView)
        {
            GameObject go = Obj(name, parent, tag);
            Camera camera = go.AddComponent<Camera>();
            camera.fieldOfView = fieldOfView;
            // A Camera added in Unity starts enabled; each camera here starts switched off.
            camera.enabled = false;
            go.transform.position = position;
            go.transform.LookAt(lookAt);
            return camera;
        }

        private static Canvas CanvasObj(string name, string tag)
        {
            Canvas canvas = Obj(name, null, tag).AddComponent<Canvas>();
            // A Canvas added in Unity starts enabled; each canvas here starts switched off.
            canvas.enabled = false;
            return canvas;
        }

        private void Create()
        {
            EventSystem = Obj("EventSystem", null).AddComponent<EventSystem>();
            // Set by hand here; in Unity an enabled EventSystem makes itself current.
            EventSystem.current = EventSystem;

            // The map: the Floor holds the game's managers; its parent holds the units.
            GameObject mapRoot = Obj("MapRoot", null);
            GameObject floor = Obj("Floor", mapRoot.transform, "Floor");
            AudioSource buildAudio = floor.AddComponent<AudioSource>();
            // Unity's AudioSource plays on awake by default; this one is turned off.
            buildAudio.playOnAwake = false;
            GameManager gm = floor.AddComponent<GameManager>();
            UIManager ui = floor.AddComponent<UIManager>();
            floor.AddComponent<UpdateCameraPostionWithTouchScript>();
            GameManager = gm;
            UI = ui;
            Obj("KingFloorAndPaddingWithImg", mapRoot.transform).AddComponent<MeshRenderer>();

            GameObject terrain = Obj("Terrain", null, "Terrain");
            terrain.layer = BuildLayer;
            BoxCollider ground = terrain.AddComponent<BoxCollider>();
            ground.center = new Vector3(0, -0.5f, 5);
            ground.size = new Vector3(100, 1, 140);
            Obj("CreepFloorForLoadGame", null, "CreepFloorForLoadGame").AddComponent<MeshRenderer>();
            Obj("PurpleCyclone", null).AddComponent<ParticleSystem>().transform.position = new Vector3(0, 0, 40);
            List<GameObject> weather = new List<GameObject>();
            foreach (string w in new[] { "Rain", "Snow", "Fog" })
            {
                GameObject effect = Obj(w, null);
                effect.AddComponent<ParticleSystem>();
                effect.SetActive(false);
                weather.Add(effect);
            }

            // Cameras placed over the map.
            Camera startMenu = Cam("StartMenuCamera", null, null, new Vector3(0, 20, -50), new Vector3(0, 0, 0), 60);
            Camera build = Cam("BuildCamera", "BuildCamera", null, new Vector3(0, 45, -10), new Vector3(0, 0, 5), 60);
            Camera projection = Cam("ProjectionCamera", "ProjectionCamera", null, new Vector3(0, 30, 40), new Vector3(0, 0, 20), 60);
            // The follow camera is kept beyond the last creep, so it looks back toward the King.
            Camera follow = Cam("FollowCamera", "FollowCamera", null, new Vector3(0, 15, 3), new Vector3(0, 0, -7), 60);
            Camera main = Cam("MainCamera", "MainCamera", null, new Vector3(0, 40, -20), new Vector3(0, 0, 5), 60);
            // The game moves the rotate camera's pivot along the ground; the camera stays above it, looking down.
            GameObject pivot = Obj("RotatePivot", null);
            pivot.transform.position = new Vector3(0, 0, 5);
            Camera rotate = Cam("RotateCamera", "RotateCamera", pivot.transform, new Vector3(0, 10, 1), new Vector3(0, 0, 5), 60);
            rotate.gameObject.AddComponent<RotationScript>();
            startMenu.gameObject.AddComponent<Assets.Scripts.GameManager.CameraZoomPinch>().selectedCamera = startMenu;
            gm.BuildCamera = build;
            gm.StartMenuCamera = startMenu;
            gm.ProjectionCameraInGaemeLevelAtStart = projection;
            gm.InGameCameras = new[] { follow, main, rotate };
            gm._buildActionClip = (AudioClip)Resources.Load("Audio/Power_Pick_Up_06", typeof(AudioClip));

            // Start menu: one new-game button for each mode, the info and credit panels.
            Canvas startCanvas = CanvasObj("StartUpGameCanvas", "StartUpGameCanvas");
            GameObject newGame = Obj("NewGamePanel", startCanvas.transform);
            foreach (GameLevelMode mode in Enum.GetValues(typeof(GameLevelMode)))
            {
                GameLevelMode m = mode;
                Btn(mode + "Button", newGame.transform, mode + " Mode", () => ui.StartNewGameModeBtn_OnClick((int)m));
            }
            Btn("InfoButton", startCanvas.transform, "Info", ui.InfoPanelBtn_Click);
            Btn("CreditButton", startCanvas.transform, "Credits", ui.CreditPanelBtn_Click);
            GameObject info = Obj("InfoPanel", startCanvas.transform);
            Label("InfoText", info.transform, "Build units between levels to defend the King. Tap a unit to upgrade or sell it.");
            Btn("CloseInfoButton", info.transform, "Close", ui.InfoPanelBtn_Click);
            GameObject credit = Obj("CreditPanel", startCanvas.transform);
            Label("CreditText", credit.transform, "Kingdom Defense");
            Btn("CloseCreditButton", credit.transform, "Close", ui.CreditPanelBtn_Click);

            // Build phase.
            Canvas buildCanvas = CanvasObj("BuildUnitCanvas", "BuildUnitCanvas");
            Transform bc = buildCanvas.transform;
            Label("UnitInfoText", Obj("UnitInfoPanel", bc, "UnitInfoPanel").transform);
            GameObject levelInfo = Obj("LevelInfoPanel", bc);
            Label("MessageInfoText", levelInfo.transform);
            Label("CreepUnitInfoText", levelInfo.transform);
            Btn("CloseLevelInfoButton", levelInfo.transform, "Close", () => ui.ShowLevelInfoInBuildBtn_OnClick(1));
            GameObject quit = Obj("QuitPanel", bc);
            Label("QuitText", quit.transform, "Quit this mission?");
            Btn("ConfirmQuitButton", quit.transform, "Yes", ui.ConfirmQuitBtn_Onclick);
            Btn("CloseQuitButton", quit.transform, "No", ui.CloseQuitPanel_OnClick);
            Btn("QuitButton", Obj("QuitButtonPanel", bc).transform, "Quit", ui.ShowQuitPanel_OnClick);
            GameObject sell = Obj("SellConfirmPanel", bc);
            Label("SellConfirmText", sell.transform);
            Label("SellConfirmNoteText", sell.transform);
            Btn("SellYesButton", sell.transform, "Yes", () => ui.SellBtn_OnClick(1));
            Btn("SellNoButton", sell.transform, "No", () => ui.SellBtn_OnClick(2));

            Transform control = Obj("BuildUnitControlPanel", bc, "BuildUnitControlPanel").transform;
            Btn("UpgradeUnitButton", control, "Upgrade", ui.UpgradeUnitBtn_OnClick);
            Btn("InterestButton", control, "Interest", ui.InterestBtn_OnClick);
            Btn("StartGameLevelButton", control, "Start", ui.StartGameLevelBtn_OnClick);
            Tgl("FakeAdsCompleteToggle", control, "Fake ads", ui.ToggleFakeAdsComplete_click);
            Label("GoldText", control);
            Label("InterestText", control);
            Label("LevelInfoText", control);
            Label("LevelNameText", control);
            Label("TotaBuildValueText", control);
            Btn("RerollButton", control, "Reroll", ui.RerollBtn_OnClick);
            Field("PlayerUnitHPInputField", control, ui.AdjustPlayerUnitHPFactor_TextChanged);
            Field("CreepUnitDamageInputField", control, ui.AdjustCreepAttackDamageFactor_TextChanged);
            Field("CreepSpawnDamageInputField", control, ui.AdjustCreepSpawnAttackDamageFactor_TextChanged);
            Btn("SellButton", control, "Sell", () => ui.SellBtn_OnClick(0));
            Btn("BuildUnitControlButton", control, "Show Units", ui.BuildUnitControlBtn_OnClick);
            Btn("LevelInfoButton", control, "Level Info", () => ui.ShowLevelInfoInBuildBtn_OnClick(0));
            Btn("WeatherButton", control, "Weather", ui.WeatherBtn_OnClick);

            Transform offers = Obj("BuildUnitPanel", bc, "BuildUnitPanel").transform;
            for (int i = 0; i < 4; i++)
            {
                int index = i;
                Btn("UIBuildSelectUnitButton" + i, offers, "", () => ui.BuildTierUnitBtn_OnClicked(index)).AddComponent<Image>();
            }
            Btn("BuildActionButton", offers, "Select", ui.BuildActionBtn_OnClicked);
            Label("UpgradeUnitInfoText", Obj("UpgradeUnitInfoPanel", bc, "UpgradeUnitInfoPanel").transform);

            // In a level.
            Canvas inGameCanvas = CanvasObj("InGameStatusCanvas", "InGameStatusCanvas");
            Transform ic = inGameCanvas.transform;
            Label("InteractionGuideText", Obj("InteractionGuideTextPanel", ic).transform,
                "Tap a unit to select it, hold on the map to move it there, tap a creep to focus it.");
            Transform status = Obj("GameStatusPanel", ic).transform;
            Label("GoldText", status);
            Label("InterestText", status);
            Label("LevelInfoText", status);
            Label("LevelNameText", status);
            Tgl("HealthBarToggle", status, "Hide health bars", ui.ToggleHealthBar_click);
            Tgl("PerformanceBoostToggle", status, "Boost performance", ui.ToggleBoostPerformance_Click);
            Btn("PauseButton", status, "Pause", ui.PauseBtn_OnClick);
            Btn("CameraButton", status, "Camera", ui.CameraChangedBtn_OnClick);
            Btn("KillAllButton", status, "Kill all", ui.KillAllEnemyBtn_Click);
            Transform kingSpells = Obj("KingSpellPanel", ic).transform;
            string[] spells = { "Stomp", "Lightning", "Immolation", "Fury", "Armour", "Heal" };
            for (int i = 0; i < spells.Length; i++)
            {
                int index = i;
                Btn(spells[i] + "Button", kingSpells, spells[i] + " 00", () => ui.KingSpellBtn_OnClick(index));
            }

            // Nothing sets GameStatusMode.CompleteGameLevel, so the level-end message is shown in the next build phase.
            Transform complete = Obj("CompleteLevelPanel", Obj("CompleteLevelCanvas", bc, "CompleteLevelCanvas").transform).transform;
            Label("CreepUnitInfoText", complete);
            Label("MessageInfoText", complete);
            Btn("NextLevelButton", complete, "Next Level", ui.StartNextLevel_OnClick);

            Canvas gameOverCanvas = CanvasObj("GameOverCanvas", null);
            Transform over = Obj("GameOverPanel", gameOverCanvas.transform, "GameOverPanel").transform;
            foreach (string t in new[] { "HeadingText", "DescriptionText", "TotalScoreValueText", "BuildScoreValueText", "BonusScoreValueText", "InterestScoreValueText", "LevelScoreValueText" })
                Label(t, over);
            Label("Text", Obj("Content", Obj("Viewport", Obj("StatisticScrollView", over).transform).transform).transform);
            Btn("RestartButton", over, "Restart", ui.GameOver_Restart_Btn_OnClick);
            Btn("ExitButton", over, "Exit", ui.GameOver_ExitGameApplication_Btn_OnClick);

            // The canvas of each GameStatusMode, in the enum's order (none while a level starts or at its end).
            ui.UIGameCanvas = new[] { startCanvas, buildCanvas, null, inGameCanvas, null, gameOverCanvas };
            ui._weatherEffectList = weather.ToArray();
            ui._audioButtonClickClip = (AudioClip)Resources.Load("Audio/button-11", typeof(AudioClip));
            ui._upgradeUnitClip = (AudioClip)Resources.Load("Audio/Power_Pick_Up_06", typeof(AudioClip));
        }
    }
}
