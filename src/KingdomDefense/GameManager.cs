/*
 * Runs a Unity tower-defence match: it loads unit prefabs from Resources and drives a per-frame
 * state machine over Build, StartGameLevel, InGame, CompleteGameLevel and EndGame. It owns the
 * player's placed units, the creep waves, gold, score and king upgrades. Awake and Start load
 * prefabs, the creep-spell XML config and the cameras, and InitialiseGameLevelMode then sets
 * difficulty factors, starting gold and the king before entering Build. Each state's one-time
 * setup is guarded by _allowInitialiseBuildPhase or _allowBuildCreeps, which are re-armed when a
 * level ends, and coroutines supply delays such as creep creation and camera switches. Placed
 * units live in three parallel lists that share one index: the unit, its ground tracker and its
 * upgraded flag. Creep kills report gold back through ReceiveGold, and Unity Ads and AdMob results
 * decide whether the king's level bonuses from UpgradeKingLevel are granted in full.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Xml.Linq;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GoogleMobileAds.Api;

namespace KingdomDefense
{
    // <summary>
    // Represents the Game Manager class to manage the game play
    // </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Touch-driven camera helper; Start overwrites it with the component found on this same
        /// GameObject, so any value set in the Inspector is replaced.
        /// </summary>
        public UpdateCameraPostionWithTouchScript _updateCameraPositionWithTouch;
        /// <summary>
        /// Selects which ad providers are used; the Build-phase code tests for
        /// AdmobBannerAndUnityAds, UnityAds and AdMobBanner.
        /// </summary>
        public enum ShowAdStatus
        {
            None, AdmobBannerAndUnityAds, UnityAds, AdMobBanner, AdMobInterstitiual, AdMobBannerAndInterstitual
        }

        /// <summary>
        /// Starting king health for Kid mode; InitialiseGameLevelMode uses 20000 for Normalx2 and
        /// 8000 for the other modes.
        /// </summary>
        protected const int KING_HP = 10000;
        /// <summary>
        /// Health cap checked after a king bonus: when max health exceeds it, both max and current
        /// health are set to 60000.
        /// </summary>
        protected const int KING_MAX_HP = 60000;
        /// <summary>
        /// King attack gains at level start stop once the king's high damage reaches this value;
        /// the check happens before adding, so the final value can pass it by up to one increment,
        /// e.g. 798 + 6 = 804.
        /// </summary>
        protected int KING_MAX_ATTACK = 800;
        /// <summary>
        /// Added to both king damage bounds at each level start for level indices 1 to 9; at level
        /// index 10 it grows by half of itself plus one, 6 becomes 10.
        /// </summary>
        protected int KING_INCREASE_ATTACK_PER_LEVEL = 6;
        protected const int KING_INCREASE_HP_PER_LEVEL = 250;
        /// <summary>
        /// Multiplies attack time per hit when a unit is created (player units at build and
        /// upgrade, level creeps, spawns, the king and the war lord), so they hit 1.5 times slower
        /// than their prefab values; CreateCreepsDelay also reuses it as a delay in seconds.
        /// </summary>
        public const float GLOBAL_ATTACKTIME_PER_HIT_FACTOR = 1.5f;
        /// <summary>
        /// Added to the global factor for level creeps only; CreateCreeps sets it to 0 for the rest
        /// of the game once the level index passes 8, so early level creeps use 1.6 and later ones
        /// 1.5.
        /// </summary>
        public float GLOBAL_ATTACKTIME_PER_HIT_CREEP_EXTRA_FACTOR = 0.1f;
        public const float GLOBAL_MOVESPEED_FACTOR = 1f;

        /// <summary>
        /// Static flag read by RequestBanner: while it is false, a freshly requested banner is
        /// hidden immediately.
        /// </summary>
        public static bool S_restartGame = false;

        /// <summary>
        /// RandomReRollPlayerUnit returns false once the number of rolls reaches this value;
        /// several king bonuses raise it by one.
        /// </summary>
        [HideInInspector]
        public int _maxRerollAllowCount = 2;

        /// <summary>
        /// HP multiplier used only when describing creeps in GetCreepUnitTextInfo, not when
        /// creating them.
        /// </summary>
        public float _adjustCreepUniHPFactor = 1f;

        /// <summary>
        /// Both this and _isAnyCreepAttaking are cleared at each level start in Update.
        /// </summary>
        public bool _isUserAdjustScreen;

        public bool _isAnyCreepAttaking;

        public bool _boostPerformance = false;

        /// <summary>
        /// NormalMix mode only: random attack and armour types, one per entry of
        /// _playerUnitsFromResource with the same index; filled in InitialiseGameLevelMode.
        /// </summary>
        public List<AttackType> _attackTypePlayerListInMixMode = new List<AttackType>();
        public List<ArmourType> _armourTypePlayerListInMixMode = new List<ArmourType>();

        /// <summary>
        /// NormalMix mode only: random creep types, one per level-creep prefab, read with the
        /// current level index.
        /// </summary>
        public List<AttackType> _attackTypeCreepListInMixMode = new List<AttackType>();
        public List<ArmourType> _armourTypeCreepListInMixMode = new List<ArmourType>();

        /// <summary>
        /// Reset to 5 at each build-phase start, unless it has already dropped to -5 or below.
        /// </summary>
        [HideInInspector]
        public int _showDebuggingDetailsCount = 4;

        /// <summary>
        /// When set, descriptions add rolled spell percentages and a block of king statistics.
        /// </summary>
        [HideInInspector]
        public bool _showExtraDebugInfo;

        /// <summary>
        /// Game id passed to Advertisement.Initialize in Start.
        /// </summary>
        [HideInInspector]
        public const string _gameid_unityads = "YOUR_UNITY_ADS_GAME_ID";

        /// <summary>
        /// When set, StartGameLevel treats the video ad as watched, so the ad-free king bonus there
        /// is not granted.
        /// </summary>
        [HideInInspector]
        public bool _fakeAdsCompleted;

        /// <summary>
        /// Upgrade-panel format; it has no {5} placeholder, so the armour value passed in that slot
        /// does not appear in the text.
        /// </summary>
        [HideInInspector]
        private string _upgradeUnitInfoStr = "[Upgrade Cost: {0}] [Name: {1}] [HitPoints: {2}] [AttackDamage: {3}] [AttackSpeed: {4}] [ArmourType: {6}] [AttackType: {7}] [Ability: {8}] [Type: {9}] [Unit: {10}]";

        /// <summary>
        /// Build-unit format; as with the upgrade format, slot {5} is not shown.
        /// </summary>
        [HideInInspector]
        private string _unitInfoStr = "Name: {0}Gold Cost: {1}HitPoints: {2}AttackDamage: {3}AttackSpeed: {4}ArmourType: {6}AttackType: {7}Ability: {8}Type: {9}Unit: {10}";

        /// <summary>
        /// Level-details format; {0} is filled with the number of rolled spawns and slot {7} is not
        /// shown.
        /// </summary>
        [HideInInspector]
        private string _creepUnitInfoStr = "Level Details =>\n\rNumber of Commander Creeps:{0}Name: {1}Number of Level Creeps: {2}Creep Value: {3}Hit Points: {4}Attack Damage: {5}Attack Speed: {6}Armour Type: {8}Attack Type: {9}Ability: {10}Type: {11}Unit: {12}";

        // Game Config
        [HideInInspector]
        public readonly List<int> _bonusGoldEachLevel = new List<int>() {
            11
            ,12,13,14,16,18,20,36,26,60,50,40,45,50,55,60,70,80,90,200,110,120,130,140,150,160,170,180,190
        };

        /// <summary>
        /// Last in-game camera chosen through ChangeCameraInGameMode; once set, later level starts
        /// restore this camera instead of cycling.
        /// </summary>
        private Camera _userSelectedCamera;

        private UIManager _uiManager;

        /// <summary>
        /// Static so other scripts can read the active camera; SetActiveCamera keeps only this one
        /// enabled.
        /// </summary>
        public static Camera S_CurrentCamera;

        /// <summary>
        /// Index into InGameCameras, advanced by ChangeCameraInGameMode and wrapped to 0 after the
        /// last entry.
        /// </summary>
        private int InGameCameraSelectedIndex;

        public Text beforeTextgui;

        public Text afterTextgui;

        /// <summary>
        /// Build-phase camera: clamped at each build start and used for the tap-to-build raycast.
        /// </summary>
        public Camera BuildCamera;

        /// <summary>
        /// Enabled in Awake and kept active until another camera is selected.
        /// </summary>
        public Camera StartMenuCamera;

        /// <summary>
        /// Found by tag in Start, enabled at each level start and turned off again by every
        /// SetActiveCamera call.
        /// </summary>
        public Camera ProjectionCameraInGaemeLevelAtStart;

        /// <summary>
        /// Start takes the first entry tagged RotateCamera, MainCamera and FollowCamera from this
        /// array; each tag must be present, because First throws when nothing matches.
        /// </summary>
        public Camera[] InGameCameras;

        private Camera _MainCamerInGame;

        private Camera _FollowCameraInGame;

        private Camera _RotateCameraInGame;

        /// <summary>
        /// Prefab names shown on the build buttons; UIManager.selectedBuildButtonWithIndex indexes
        /// this list when a unit is placed.
        /// </summary>
        [HideInInspector]
        public List<string> _randomPlayerUnitList = new List<string>();

        public ShowAdStatus _showAdsProviderStatus = ShowAdStatus.AdmobBannerAndUnityAds;

        public GameStatusMode _gameStatusMode;

        public GameLevelMode _gameLevelMode;

        /// <summary>
        /// Found on this GameObject in Start; it plays _buildActionClip after each successful
        /// build.
        /// </summary>
        private AudioSource _audioBuildSource;

        public AudioClip _buildActionClip;

        /// <summary>
        /// Lets the in-game interaction guide appear only once, on the first level.
        /// </summary>
        [HideInInspector]
        private bool _ShowInteractionGuideInGame = true;

        /// <summary>
        /// Index into _playerUnits of the selected unit, or -1 when nothing is selected; the
        /// upgrade code reads it.
        /// </summary>
        [HideInInspector]
        public int _selectedIndexForExistedPlayerUnit = -1;

        /// <summary>
        /// Contains the players units
        /// </summary>
        public List<GameObject> _playerUnits = new List<GameObject>();

        /// <summary>
        /// Parallel to _playerUnits and _displayUpgradeTrackerList: entry i is true once unit i has
        /// been upgraded, so all three lists must be added to and replaced together.
        /// </summary>
        public List<bool> _hasUpgradePlayerUnitTrackList = new List<bool>();

        /// <summary>
        /// Ground markers, one per placed unit, coloured by upgrade and selection state.
        /// </summary>
        public List<GameObject> _displayUpgradeTrackerList = new List<GameObject>();

        /// <summary>
        /// Used to track the Radius Attack for Build mode
        /// </summary>
        public GameObject _selectedUnitRadiusAttackUnitTrackerForBuildMode;

        /// <summary>
        /// Contains the creep units (level & spawn & crazy random)
        /// </summary>
        public List<GameObject> _CreepLevelUnits = new List<GameObject>();

        /// <summary>
        /// Contains the upgrade player unit from the resources
        /// </summary>
        public List<GameObject> _upgradePlayerUnitsFromResource = new List<GameObject>();

        /// <summary>
        /// Contains the player units from the resource
        /// </summary>
        public List<GameObject> _playerUnitsFromResource = new List<GameObject>();

        /// <summary>
        /// Contains the creep units from the resource
        /// </summary>
        public List<GameObject> _creepsUnitsFromResource = new List<GameObject>();

        /// <summary>
        /// Contains the spawn units from the resource
        /// </summary>
        public List<GameObject> _spawnUnitsFromResource = new List<GameObject>();

        /// <summary>
        /// Contains the creep spell for each level
        /// </summary>
        public List<CreepSpellForLevelDocument> _creepSpellForLevelList = new List<CreepSpellForLevelDocument>();

        /// <summary>
        /// Guards the one-time setup of StartGameLevel; it is set again when a level is cleared.
        /// </summary>
        private bool _allowBuildCreeps = true;

        /// <summary>
        /// Contains the spawn index for each level
        /// </summary>
        public IList<int> _spawnIndexList = new List<int>();

        /// <summary>
        /// Obtained from PlayerScript.GetInstance; holds gold, score, level counters, the king and
        /// the war lord.
        /// </summary>
        public PlayerScript _player;

        /// <summary>
        /// Added as a component in Awake and given a back reference to this manager.
        /// </summary>
        public EnemyControlTracker _enemyControlTracker;

        /// <summary>
        /// To have the new unique game unit
        /// </summary>
        [HideInInspector]
        public int _gameUnitId;

        /// <summary>
        /// Number of rolls done so far, including the one made in Awake.
        /// </summary>
        [HideInInspector]
        public int _rerollPlayerUnitIndex = 0;

        /// <summary>
        /// Set when a video ad finishes or is skipped, or in the API-22 connection path; cleared at
        /// each build start, and while it is set StartGameLevel does not grant the ad-free bonus a
        /// second time.
        /// </summary>
        private bool _hasVideoAdsShowComplete = false;

        [HideInInspector]
        public int _displayCompleteAdsCount;

        /// <summary>
        /// Set once an ad has been started for this build phase, so Update stops requesting another
        /// each frame; in the API-22 path it instead means the connection check succeeded.
        /// </summary>
        private bool _readyToShowUnityAd;

        /// <summary>
        /// Chooses the thank-you wording in UpgradeKingLevel; only the API-22 connection check sets
        /// it.
        /// </summary>
        private bool _hasInternetConnection;

        /// <summary>
        /// Guards the one-time Build-phase setup; cleared on entry and set again when a level is
        /// cleared.
        /// </summary>
        private bool _allowInitialiseBuildPhase = true;

        /// <summary>
        /// When true, build setup places every player prefab and creep creation uses the test wave
        /// instead of the level wave.
        /// </summary>
        private bool _allowRunTest = false;

        public List<int> _spawnCreepsIndexList = new List<int>();

        /// <summary>
        /// Android SDK level; the value 22 selects the AdMob banner-only path and the
        /// connection-based bonus.
        /// </summary>
        private int _androidAPILevel = 0;

        /// <summary>
        /// Tracker colour for upgraded units.
        /// </summary>
        private Color32 _colorUpgraded = new Color32(20, 77, 210, 255);

        /// <summary>
        /// Default tracker colour; every build replaces it with the tracker prefab's material
        /// colour.
        /// </summary>
        private Color32 _colorNonUpgrade = new Color32(145, 212, 165, 109);

        private Color32 _colorSelectedUnit = new Color32(253, 249, 00, 105);

        /// <summary>
        /// Set by GenerateSpawnCreeps when a boss level rolled no more spawns than its minimum;
        /// cleared at the start of each boss-level roll.
        /// </summary>
        private bool _lowSpawnNumberPreviousCriticalLevel;

        /// <summary>
        /// Created by RequestBanner and discarded when loading fails, so a later build phase
        /// requests a new one.
        /// </summary>
        public BannerView _bannerView;

        public InterstitialAd _interstitial;

        /// <summary>
        /// Static tuning factors shared by every instance; InitialiseGameLevelMode sets them per
        /// mode and the UI input fields mirror them. This one scales player unit HP at build and
        /// upgrade.
        /// </summary>
        public static float _adjustPlayerUnitHPFactor = 1.2f;

        /// <summary>
        /// Multiplies spawn damage (and spawn HP in Normal and Kid); IncreaseSpawnCreepDmgWithLevel
        /// raises it at set levels.
        /// </summary>
        public static float _adjustSpawnAttackDamageFactor = 0.75f;

        /// <summary>
        /// Multiplies level-creep damage; IncreaseSpawnCreepDmgWithLevel resets it to 1.0 at level
        /// index 10 or 12, depending on the mode.
        /// </summary>
        public static float _adjustCreepAttackDamageFactor = 1f;


        /// <summary>
        /// Returns the live list itself, so callers see later rerolls.
        /// </summary>
        public List<string> GetRandomPlayerUnitList()
        {
            return _randomPlayerUnitList;
        }

        /// <summary>
        /// Reads Build.VERSION.SDK_INT through the Java bridge; any exception leaves the result at
        /// 0.
        /// </summary>
        public int GetSDKLevel()
        {
            int androidRuntimeVersion = 0;
            try
            {
                // The using block disposes the Java class reference after the static field has
                // been read.
                using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    androidRuntimeVersion = version.GetStatic<int>("SDK_INT");
                }
            }
            catch (System.Exception)
            {
            }

            return androidRuntimeVersion;
        }

        /// <summary>
        /// Loads the prefab lists once and sorts them so that index-based lookups stay stable:
        /// player and upgrade units by tier then gold cost, spawns by object name, level creeps by
        /// nickname. The order of the level creeps defines the level order, and their count becomes
        /// the total number of levels.
        /// </summary>
        private void Awake()
        {
            
            _player = PlayerScript.GetInstance();
            _enemyControlTracker = gameObject.AddComponent<EnemyControlTracker>();
            _enemyControlTracker._gameManager = this;
            // Starts with only the start-menu camera enabled.
            SetActiveCamera(StartMenuCamera);

            // LoadAll returns every asset under the folder, and Cast expects each one to be a
            // GameObject.
            _playerUnitsFromResource.AddRange(Resources.LoadAll("PlayerUnits").Cast<GameObject>());
            // Tier-then-cost order matters: RandomReRollPlayerUnit picks by index and sorts the
            // chosen indices, so the build buttons list lower-tier, cheaper units first.
            _playerUnitsFromResource = _playerUnitsFromResource.OrderBy(x => x.GetComponent<PlayerUnitScript>()._tierLevel).ThenBy(y => y.GetComponent<PlayerUnitScript>()._goldCost).ToList();
            _upgradePlayerUnitsFromResource.AddRange(Resources.LoadAll("PlayerUnitsUpgrade").Cast<GameObject>());
            _upgradePlayerUnitsFromResource = _upgradePlayerUnitsFromResource.OrderBy(x => x.GetComponent<PlayerUnitScript>()._tierLevel).ThenBy(y => y.GetComponent<PlayerUnitScript>()._goldCost).ToList();
            _creepsUnitsFromResource.AddRange(Resources.LoadAll("CreepUnits").Cast<GameObject>());
            _spawnUnitsFromResource.AddRange(Resources.LoadAll("Spawns").Cast<GameObject>());
            // Name order keeps spawn prefabs in sequence; GenerateSpawnCreeps relies on positions
            // such as the first, the last and the last four.
            _spawnUnitsFromResource = _spawnUnitsFromResource.OrderBy(x => x.GetComponent<CreepUnitScript>().name).ToList();
            // The level-creep prefab at position n in this order is spawned on level index n by
            // CreateCreepsDelay.
            _creepsUnitsFromResource = _creepsUnitsFromResource.OrderBy(x => x.GetComponent<GameBaseUnitScript>()._nickName).ToList();
            // Rolls the first set of build buttons, which uses up one roll.
            RandomReRollPlayerUnit();
            // One level per creep prefab; a level index equal to this count means the war-lord
            // stage.
            _player._TotalLevel = _creepsUnitsFromResource.Count;
        }

        // Use this for initialization
        private void Start()
        {
            // Start runs after every Awake has finished. It turns off vsync, keeps the game
            // running in the background and the screen awake, creates the attack-radius marker
            // when none was assigned, caches components and the three in-game cameras, resets the
            // level and reroll limit, loads the spell config and hides the projection camera.
            QualitySettings.vSyncCount = 0;
            Application.runInBackground = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Unity's overloaded boolean test treats a missing or destroyed object as false.
            if (!_selectedUnitRadiusAttackUnitTrackerForBuildMode)
            {
                _selectedUnitRadiusAttackUnitTrackerForBuildMode = (GameObject)Instantiate(Resources.Load("AttackRadiusUnitTracker"));
            }
            // Hidden until a unit is built or selected.
            _selectedUnitRadiusAttackUnitTrackerForBuildMode.SetActive(false);
            _updateCameraPositionWithTouch = gameObject.GetComponent<UpdateCameraPostionWithTouchScript>();
            _audioBuildSource = gameObject.GetComponent<AudioSource>();
            _uiManager = gameObject.GetComponent<UIManager>();
            // Each cached camera is the first InGameCameras entry with the matching tag.
            _RotateCameraInGame = InGameCameras.Where(x => x.tag == "RotateCamera").First();
            _MainCamerInGame = InGameCameras.Where(x => x.tag == "MainCamera").First();
            _FollowCameraInGame = InGameCameras.Where(x => x.tag == "FollowCamera").First();

            _player._CurrentLevel = 0;
            // Restores the default limit of two rolls, which king bonuses raise later.
            _maxRerollAllowCount = 2;

            // Must run before any level starts, because CreateCreeps and
            // GetCurrentCreepLevelSpellName read _creepSpellForLevelList.
            ReadCreepSpellForLevels();
            _allowInitialiseBuildPhase = true;
            // ready the projection camera
            ProjectionCameraInGaemeLevelAtStart = GameObject.FindGameObjectWithTag("ProjectionCamera").GetComponent<Camera>();
            // Enabled only during level start; SetActiveCamera turns it off again.
            ProjectionCameraInGaemeLevelAtStart.enabled = false;

            _androidAPILevel = GetSDKLevel();
            _androidAPILevel = 0;
            Debug.Log("Android API Version " + _androidAPILevel);
            // API level 22 uses AdMob banners only; any other value initialises Unity Ads with
            // test mode off.
            if (_androidAPILevel == 22)
            {
                _showAdsProviderStatus = ShowAdStatus.AdMobBanner;
            }
            else
            {
                Advertisement.Initialize(_gameid_unityads, false);
                if (Advertisement.isInitialized)
                {
                    Debug.Log("AdsUnity is initialised !!!!");
                }
            }
        }

        /// <summary>
        /// Runs the state machine once per frame. Each state's entry work runs once under a flag,
        /// _allowInitialiseBuildPhase for Build and _allowBuildCreeps for StartGameLevel, while the
        /// rest repeats every frame: Build handles ads, button states and tap-to-build, and InGame
        /// checks for level completion, victory and defeat. Nothing runs once the game is over or
        /// the level index has passed the total.
        /// </summary>
        void Update()
        {
            // Fetches the player again if the reference has been lost.
            if (_player == null)
            {
                _player = PlayerScript.GetInstance();
            }

            if (_player._GameOver)
            {
                return;
            }

            // Level indices run from 0 to _TotalLevel; the value equal to _TotalLevel is the
            // war-lord stage.
            if (_player._CurrentLevel <= _player._TotalLevel)
            {
                // Build Phase
                switch (_gameStatusMode)
                {
                    case GameStatusMode.Build:
                        // Entry work for a build phase; InGame sets the flag again when a level is
                        // cleared.
                        if (_allowInitialiseBuildPhase)
                        {
                            _allowInitialiseBuildPhase = false;
                            // Applies the fixed per-level king bonuses that need no ad; with
                            // HPfactor 1 each health grant there is 5000.
                            UpgradeKingLevelwithNoAds(1d, true);
                            UpdateSelectUnitUIStatus();
                            Vector3 pos = BuildCamera.transform.position;
                            // Keeps the build camera inside the area the player can pan, x in
                            // [-15, 10] and z in [-10, 15], and its field of view in [35, 60].
                            pos.z = Mathf.Clamp(pos.z, -10, 15);
                            pos.x = Mathf.Clamp(pos.x, -15, 10);
                            BuildCamera.transform.position = pos;
                            BuildCamera.fieldOfView = Mathf.Clamp(BuildCamera.fieldOfView, 35, 60);
                            if (_allowRunTest)
                            {
                                RunTestCreateAllPlayerUnits();
                            }
                            SetActiveCamera(BuildCamera);
                            _uiManager.SetActiveCanvas(_gameStatusMode);
                            _uiManager.UpdateRerollButtonText(false);
                            // Raises spawn damage for the upcoming level before any of its spawns
                            // exist.
                            IncreaseSpawnCreepDmgWithLevel();
                            if (_showAdsProviderStatus == ShowAdStatus.AdmobBannerAndUnityAds || _showAdsProviderStatus == ShowAdStatus.AdMobBanner)
                            {
                                // A banner that failed to load was set to null by its handler, so
                                // a new one is requested here.
                                if (_bannerView == null)
                                {
                                    RequestBanner();
                                }

                                // The interstitial and banner are shown from level index 2 onward.
                                if (_player._CurrentLevel >= 2)
                                {
                                    ShowAdMobAdvertising();
                                }
                            }
                            // From the second build phase on, the level info for the upcoming
                            // level is opened.
                            if (_player._CurrentLevel > 0)
                            {
                                _uiManager.ShowLevelInfoInBuildBtn_OnClick(0);
                            }

                            _uiManager.UpdateInfoTopScreenForBothInBuildAndInGame();
                            // Keeps the counter at 5 unless it has already dropped to -5 or below.
                            if (_showDebuggingDetailsCount > -5)
                            {
                                _showDebuggingDetailsCount = 5;
                            }
                            // Cleared at each build start; only the API-22 connection check sets
                            // it again.
                            _hasInternetConnection = false;
                            if (_player._CurrentLevel > 0)
                            {
                                // change the king's rotation (look at the center of the map)
                                _player._KingUnit.transform.LookAt(Vector3.zero);
                            }
                            // Both ad flags start clear in each build phase, so at most one ad is
                            // offered per phase.
                            _hasVideoAdsShowComplete = false;
                            _readyToShowUnityAd = false;
                            // The Play button is hidden first, then re-enabled after four seconds
                            // from the second build phase onward; on level 0 the per-frame rules
                            // below decide.
                            _uiManager.SetActiveStartGameLevelButtonInBuildMode(false);
                            if (_player._CurrentLevel > 0)
                            {
                                StartCoroutine(GenericMethodVoidCallDelay(4f, _uiManager.SetActiveStartGameLevelButtonInBuildMode, true));
                            }
                            if (_player._CurrentLevel == 0)
                            {
                                // On the very first build phase the build-unit panel is opened for
                                // the player.
                                _uiManager.BuildUnitControlBtn_OnClick();
                            }
                            // Hints in the upgrade panel for level indices 1 and 2, and the reroll
                            // hint at index 3.
                            if (_player._CurrentLevel > 0 && _player._CurrentLevel < 3)
                            {
                                _uiManager._upgradeUnitInfoText.text = "Toggle 'Hide'/'Show' Units button to select build units.\n" +
                                    "Note: Each unit can be upgraded by selecting a unit and click on Upgrade button.\n" +
                                    "You can sell any new unit to get full refund. ";
                            }
                            else if (_player._CurrentLevel == 3)
                            {
                                _uiManager._upgradeUnitInfoText.text = "You can reroll to have a new set of units by clicking on 'Reroll' Button.";
                            }
                            // API-22 path: a reachable connection stands in for a watched ad and
                            // unlocks the full bonus below.
                            if (_androidAPILevel == 22)
                            {
                                StartCoroutine(checkInternetConnection((isConnected) =>
                                {
                                    _readyToShowUnityAd = isConnected;
                                    _hasInternetConnection = isConnected;
                                }));
                            }
                        }

                        // Runs on every Build frame. The testMode call only asks whether the
                        // upcoming level has a king bonus; if so and no ad has started yet, a
                        // video ad is requested, and its result callback grants the bonus. While
                        // the placement is not ready, the request repeats on later frames.
                        if (_showAdsProviderStatus == ShowAdStatus.AdmobBannerAndUnityAds || _showAdsProviderStatus == ShowAdStatus.UnityAds)
                        {
                            if (UpgradeKingLevel(1, true, true) && !_readyToShowUnityAd)
                            {
                                // if there is an upgrading event, trigger an ad video before calling the UpgradeKingLevel
                                ShowRewardedUnityAd(false);
                            }
                        }
                        else
                        {
                            if (_androidAPILevel == 22)
                            {
                                // With a connection found, the bonus is granted once as if an ad
                                // had been watched, at a reduced health factor: 0.5 (5000 per full
                                // 10000 grant) or 0.5 × 2.4 = 1.2 in Normalx2.
                                if (UpgradeKingLevel(1, true, true) && _readyToShowUnityAd)
                                {
                                    // Clearing the flag stops a second grant on the next frame.
                                    _readyToShowUnityAd = false;
                                    _hasVideoAdsShowComplete = true;
                                    double hpFactor = 0.5;
                                    if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.NormalMix)
                                    {
                                        hpFactor = 0.5;
                                    }
                                    else if (_gameLevelMode == GameLevelMode.Normalx2)
                                    {
                                        hpFactor = 0.5 * 2.4f;
                                    }
                                    UpgradeKingLevel(hpFactor, _hasVideoAdsShowComplete);
                                }
                            }
                        }

                        // Level 0 needs at least one placed unit before Play is allowed; levels 0
                        // and 1 show the button otherwise, and later levels rely on the delayed
                        // enable above.
                        if (_player._CurrentLevel == 0 && _playerUnits.Count <= 0)
                        {
                            _uiManager.SetActiveStartGameLevelButtonInBuildMode(false);
                        }
                        else if (_player._CurrentLevel < 2)
                        {
                            _uiManager.SetActiveStartGameLevelButtonInBuildMode(true);
                        }
                        // The interest button works only with at least 50 gold; the interactable
                        // checks avoid rewriting the state every frame.
                        if (_player._TotalCurrentGoldValue < 50)
                        {
                            if (_uiManager._InterestButton.GetComponent<Button>().interactable)
                            {
                                _uiManager._InterestButton.GetComponent<Button>().interactable = false;
                            }
                        }
                        else
                        {
                            if (!_uiManager._InterestButton.GetComponent<Button>().interactable)
                            {
                                _uiManager._InterestButton.GetComponent<Button>().interactable = true;
                            }
                        }

                        // Click to build an unit
                        if (Input.GetMouseButtonDown(0) && !IsUIButtonClicked())
                        {
                            // Tap handling; a click on a selected UI button is skipped so it does
                            // not also build.
                            Vector3 point = Input.mousePosition;
                            // Normal Raycasting Hit Detection
                            RaycastHit hit = new RaycastHit();
                            Ray ray = new Ray();
                            // Layer 8 only, so the ray hits the build ground rather than units or
                            // effects.
                            int layerMask = 1 << 8;
                            ray = BuildCamera.ScreenPointToRay(Input.mousePosition);

                            // Does the ray intersect any objects in the layer mask
                            if (Physics.Raycast(ray, out hit, 1000, layerMask))
                            {
                                // need to adjust the phisical position of build units (Only even number float position)
                                // because the build items is even
                                Vector3InInt coordInInt = new Vector3InInt();
                                Vector3 cor = hit.point;
                                // Only hits inside the build area, x in [-10, 10] and z in [-15,
                                // 25], are used.
                                if (cor.x <= 10 && cor.x >= -10 && cor.z <= 25 && cor.z >= -15)
                                {
                                    cor.y = 0;
                                    // Snaps to the unit grid, x to odd integers and z to even
                                    // ones, using C# integer division that truncates toward zero.
                                    // Examples: x = 3.7 gives floor 3, 3 / 2 × 2 + 1 = 3; x = -3.4
                                    // gives ceil -3, -2, -3; x = 0.2 gives 1 and x = -0.5 gives
                                    // -1; z = 3.2 gives ceil 4, 4; z = -1.2 gives floor -2, -2.
                                    if (cor.x < 0)
                                    {
                                        coordInInt.x = ((int)Math.Ceiling(cor.x)) / 2 * 2 - 1;
                                    }
                                    else
                                    {
                                        coordInInt.x = ((int)Math.Floor(cor.x)) / 2 * 2 + 1;
                                    }
                                    if (cor.z < 0)
                                    {
                                        coordInInt.z = (((int)Math.Floor(cor.z)) / 2 * 2);
                                    }
                                    else
                                    {
                                        coordInInt.z = (((int)Math.Ceiling(cor.z)) / 2 * 2);
                                    }
                                    // The snapped position is both the placement point and the
                                    // cell key compared by CompareVector3Int.
                                    cor.x = coordInInt.x;
                                    cor.z = coordInInt.z;

                                    // Continue to build a new unit if we are in build mode
                                    if (_uiManager.selectedBuildButtonWithIndex >= 0)
                                    {
                                        // Finds the prefab by the name on the chosen button; First
                                        // requires that name to exist among the loaded prefabs.
                                        GameObject unitObjectFromResource = _playerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._prefabName == _randomPlayerUnitList[_uiManager.selectedBuildButtonWithIndex]).First();
                                        int newGoldValue = unitObjectFromResource.GetComponent<GameBaseUnitScript>()._goldCost;
                                        // Continue to build if player has enough money
                                        if (_player._TotalCurrentGoldValue >= newGoldValue && (!_playerUnits.Any(x => CompareVector3Int(x.transform.GetComponent<GameBaseUnitScript>()._originTransformPosition, coordInInt))))
                                        {
                                            // Reached only with enough gold and a free cell, since
                                            // any existing unit with the same x and z blocks the
                                            // build.
                                            GameObject mapUnit = (GameObject)Instantiate(unitObjectFromResource);
                                            // New units share this manager's parent, go first in
                                            // sibling order and get a unique name suffix from the
                                            // increasing _gameUnitId.
                                            mapUnit.transform.parent = transform.parent;
                                            mapUnit.transform.SetAsFirstSibling();
                                            mapUnit.name = mapUnit.name + _gameUnitId;
                                            _gameUnitId++;
                                            var unitScript = mapUnit.GetComponent<GameBaseUnitScript>();

                                            // HP is scaled and rounded down to a multiple of 5,
                                            // e.g. 430 × 1.2 = 516 becomes 515.
                                            int hp = (int)(unitScript._maxHealth * _adjustPlayerUnitHPFactor);
                                            hp = hp - hp % 5;
                                            unitScript._maxHealth = hp;
                                            unitScript._currentHealth = unitScript._maxHealth;
                                            // NormalMix replaces the prefab's types with those
                                            // rolled for its index in _playerUnitsFromResource.
                                            if (_gameLevelMode == GameLevelMode.NormalMix)
                                            {
                                                int indexUnitFromResouce = _playerUnitsFromResource.Select((xxx, index) => new { xxx, index }).Where(x => x.xxx.GetComponent<GameBaseUnitScript>()._prefabName == unitScript._prefabName).First().index;
                                                unitScript._attackType = _attackTypePlayerListInMixMode[indexUnitFromResouce];
                                                unitScript._armourType = _armourTypePlayerListInMixMode[indexUnitFromResouce];
                                            }

                                            unitScript._originTransformPosition = coordInInt;
                                            mapUnit.transform.position = cor;
                                            // Reset status for tracker
                                            for (int i = 0; i < _hasUpgradePlayerUnitTrackList.Count; i++)
                                            {
                                                if (_hasUpgradePlayerUnitTrackList[i])
                                                {
                                                    _displayUpgradeTrackerList[i].GetComponent<MeshRenderer>().material.color = _colorUpgraded;
                                                }
                                                else
                                                {
                                                    _displayUpgradeTrackerList[i].GetComponent<MeshRenderer>().material.color = _colorNonUpgrade;
                                                }
                                            }

                                            // Attack time is scaled once, at creation; an upgrade
                                            // makes a new instance that is scaled again from its
                                            // own prefab.
                                            unitScript._attackSpeedPerDamage *= GLOBAL_ATTACKTIME_PER_HIT_FACTOR;
                                            // The three parallel lists each get their entry here,
                                            // so index i refers to the same unit in all of them.
                                            _playerUnits.Add(mapUnit);
                                            GameObject positionUnitObject = (GameObject)Instantiate(Resources.Load("UnitTracker"));
                                            // The default tracker colour is taken from the
                                            // prefab's material, so later colour resets match it.
                                            _colorNonUpgrade = (Color32)positionUnitObject.GetComponent<MeshRenderer>().material.color;
                                            // Adds to the prefab's own position, keeping its
                                            // height.
                                            positionUnitObject.transform.position += cor;
                                            _displayUpgradeTrackerList.Add(positionUnitObject);

                                            _hasUpgradePlayerUnitTrackList.Add(false);
                                            //Substract money
                                            _player._TotalCurrentGoldValue -= newGoldValue;
                                            _player._TotalBuildValueForScorePurpose += newGoldValue;

                                            _uiManager.UpdateInfoTopScreenForBothInBuildAndInGame();
                                            // Clears the button choice, so each tap builds at most
                                            // one unit.
                                            _uiManager.selectedBuildButtonWithIndex = -1;

                                            _selectedIndexForExistedPlayerUnit = _playerUnits.Count - 1; // automatically select the current build unit for upgrade
                                            // Fills the upgrade panel for the newly selected unit.
                                            UpdateSelectUnitUIStatus();

                                            _uiManager._upgradeUnitInfoText.text = "Build is completed !!!\n";
                                            if (_player._CurrentLevel == 0)
                                            {
                                                _uiManager._upgradeUnitInfoText.text += "Note: Each unit can be upgraded.\n" +
                                                    "Check your gold to see if you have enough to build more units. ";
                                                _uiManager._upgradeUnitInfoText.text += "Once you are done with your build, Click on 'Play' Button at the top right to start the " +
                                                    "\n\t\t\t\t\tfirst level!!!\n\t\t\t\t\tGood Luck and Have Fun !!! ";
                                            }

                                            _uiManager._upgradeUnitInfoPanel.SetActive(true);
                                            // The attack-radius marker moves to the new unit,
                                            // keeping its own height, and EnemyControlTracker
                                            // sizes it from the unit.
                                            _selectedUnitRadiusAttackUnitTrackerForBuildMode.SetActive(true);
                                            _selectedUnitRadiusAttackUnitTrackerForBuildMode.transform.position = new Vector3(positionUnitObject.transform.position.x, _selectedUnitRadiusAttackUnitTrackerForBuildMode.transform.position.y,
                                                positionUnitObject.transform.position.z);
                                            EnemyControlTracker.SetTrackerSize(_selectedUnitRadiusAttackUnitTrackerForBuildMode.transform.GetChild(0).gameObject, mapUnit, true);
                                            // Stopping first restarts the build sound even if it
                                            // is still playing.
                                            _audioBuildSource.Stop();
                                            _audioBuildSource.clip = _buildActionClip;
                                            _audioBuildSource.Play();
                                        }
                                        else if (_player._TotalCurrentGoldValue < newGoldValue)
                                        {
                                            // Too little gold; the occupied-cell case is handled
                                            // in the else below.
                                            _uiManager._upgradeUnitInfoText.text = "Not enough gold to build !!!\n";
                                            _uiManager._upgradeUnitInfoPanel.SetActive(true);
                                        }
                                        else
                                        {
                                            // The cell is taken: select that unit without clearing
                                            // the build-button choice, and put the warning before
                                            // the upgrade text.
                                            _uiManager._upgradeUnitInfoPanel.SetActive(true);
                                            SelectingUnitToUpgrade(coordInInt, false);
                                            _uiManager._upgradeUnitInfoText.text = "Can't build there, there is already an existing unit !!!\n" +
                                                                                    _uiManager._upgradeUnitInfoText.text;
                                        }
                                    }
                                    else if (!_uiManager._buildUnitPanel.activeInHierarchy) //only allow to select when we are on the screen, mouse down may trigger another behind the screen crazy
                                    {
                                        // With no build button chosen and the build panel hidden,
                                        // the tap selects the unit in that cell, if there is one.
                                        SelectingUnitToUpgrade(coordInInt);
                                    }
                                }
                                else if (_uiManager.selectedBuildButtonWithIndex >= 0)
                                {
                                    // Hits outside the build area warn only when a build is
                                    // pending.
                                    _uiManager._upgradeUnitInfoText.text = "Can't build there !!!\n";
                                    _uiManager._upgradeUnitInfoPanel.SetActive(true);
                                }
                            }
                        }
                        break;
                    case GameStatusMode.StartGameLevel:
                        // Level-start entry work, run once; CreateCreepsDelay later moves the
                        // state to InGame.
                        if (_allowBuildCreeps)
                        {
                            _allowBuildCreeps = false;
                            _isUserAdjustScreen = false;
                            _isAnyCreepAttaking = false;
                            // Static flag shared with player units, reset at each level start.
                            PlayerUnitScript.NoNeedToWaitInDefaultPosition = false;

                            // Ads are shown again from level index 1.
                            if (_showAdsProviderStatus == ShowAdStatus.AdmobBannerAndUnityAds || _showAdsProviderStatus == ShowAdStatus.AdMobBanner)
                            {
                                if (_player._CurrentLevel >= 1)
                                {
                                    ShowAdMobAdvertising();
                                }
                            }

                            // A faked completion counts as a watched ad.
                            _hasVideoAdsShowComplete = _hasVideoAdsShowComplete || _fakeAdsCompleted;
                            // If no ad was watched and the upcoming level has a king bonus, grant
                            // it now without the ad-only extras, at health factor 1 (1.5 in
                            // Normalx2).
                            if (!_hasVideoAdsShowComplete && UpgradeKingLevel(1, _hasVideoAdsShowComplete, true))
                            {
                                print("dont call this");
                                double hpFactor = 1;
                                if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.NormalMix)
                                {
                                    hpFactor = 1;
                                }
                                else if (_gameLevelMode == GameLevelMode.Normalx2)
                                {
                                    hpFactor = 1.5;
                                }
                                UpgradeKingLevel(hpFactor, _hasVideoAdsShowComplete);
                            }

                            // At level index 10 the per-level king attack increment grows by half
                            // plus one, 6 becomes 10.
                            if (_player._CurrentLevel == 10) { KING_INCREASE_ATTACK_PER_LEVEL += (KING_INCREASE_ATTACK_PER_LEVEL / 2 + 1); }
                            // For level indices 1 to 9 both king damage bounds rise by the
                            // increment while the high bound is below KING_MAX_ATTACK.
                            if (_player._CurrentLevel > 0 && _player._CurrentLevel < 10)
                            {
                                if ((int)_player.GetKingScript()._attackDamagePerHitHigh < KING_MAX_ATTACK)
                                {
                                    _player.GetKingScript()._attackDamagePerHitHigh += KING_INCREASE_ATTACK_PER_LEVEL;
                                    _player.GetKingScript()._attackDamagePerHitLow += KING_INCREASE_ATTACK_PER_LEVEL;
                                }
                            }
                            // The build score rewards unspent gold: the unspent share of all gold
                            // earned, times 5000, e.g. (300 − 240) / 300 × 5000 = 1000. It is
                            // recomputed from the running totals and added at every level start.
                            double gain = (_player._TotalGoldInOverallGameForScorePurpose - _player._TotalBuildValueForScorePurpose) / _player._TotalGoldInOverallGameForScorePurpose * 5000;
                            if (gain >= 0)
                            {
                                _player._BuildValueScore += gain;
                                _player._TotalScore += gain;
                            }
                            else
                            {
                                print("build value is negative, why???? : " + gain);
                            }

                            // Units built during the build phase stop counting as new once the
                            // level starts.
                            _playerUnits.ForEach(x => x.GetComponent<GameBaseUnitScript>()._isNewCreateUnit = false);
                            // Only units marked upgraded in the tracker list have their
                            // new-upgrade flag cleared.
                            _playerUnits.Select((x, index) => new { x, index }).Where(y => _hasUpgradePlayerUnitTrackList[y.index] == true).ToList().ForEach(z => z.x.GetComponent<GameBaseUnitScript>()._isNewUpgradeUnit = false);
                            _uiManager._KingSpellPanelInGame.SetActive(false);
                            BuildCamera.enabled = false;
                            // A camera chosen earlier is restored: the cameras are moved back to
                            // face the creeps, offsets and field of view are clamped by camera
                            // type (orthographic cameras skip this), and the camera is activated
                            // after six seconds.
                            if (_userSelectedCamera)
                            {
                                ResetAllCamerasInCreepPosition(); // force all cameras to face to the creeps
                                // Finds that camera's index in InGameCameras by matching its tag.
                                var selectedCameraInGame = InGameCameras.Select((cam, index) => new { cam, index }).Where(x => x.cam.tag == _userSelectedCamera.tag).FirstOrDefault();

                                if (_userSelectedCamera.tag == "MainCamera" && (!_userSelectedCamera.orthographic))
                                {
                                    UpdateCameraPostionWithTouchScript.S_Offset_Main_Camera.x = UpdateCameraPostionWithTouchScript.MAIN.x;
                                    UpdateCameraPostionWithTouchScript.S_Offset_Main_Camera.z = UpdateCameraPostionWithTouchScript.MAIN.z;
                                    _userSelectedCamera.fieldOfView = Mathf.Clamp(_userSelectedCamera.fieldOfView, 40, 100);
                                }
                                else if (_userSelectedCamera.tag == "FollowCamera" && (!_userSelectedCamera.orthographic))
                                {
                                    UpdateCameraPostionWithTouchScript.S_Offset_Follow_Camera.x = Mathf.Clamp(UpdateCameraPostionWithTouchScript.S_Offset_Follow_Camera.x, -5, 5);
                                    UpdateCameraPostionWithTouchScript.S_Offset_Follow_Camera.z = Mathf.Clamp(UpdateCameraPostionWithTouchScript.S_Offset_Follow_Camera.z, 0, 5);
                                    _userSelectedCamera.fieldOfView = Mathf.Clamp(_userSelectedCamera.fieldOfView, 40, 100);
                                }
                                else if (_userSelectedCamera.tag == "RotateCamera" && (!_userSelectedCamera.orthographic))
                                {
                                    UpdateCameraPostionWithTouchScript.S_Offset_Rotate_Camera = UpdateCameraPostionWithTouchScript.ROTATE;
                                    _userSelectedCamera.fieldOfView = Mathf.Clamp(_userSelectedCamera.fieldOfView, 45, 100);
                                }
                                StartCoroutine(SetCameraActiveDelayInGameMode(6, InGameCameras[selectedCameraInGame.index]));
                            }
                            else
                            {
                                // With no earlier choice, the index is set to 0 and
                                // ChangeCameraInGameMode runs after six seconds, which advances to
                                // index 1 (or wraps back to 0 when there is only one camera).
                                InGameCameraSelectedIndex = 0;
                                StartCoroutine(GenericMethodVoidCallDelay(6, ChangeCameraInGameMode));
                                ResetAllCamerasInCreepPosition(); // force all cameras to face to the creeps
                            }
                            ProjectionCameraInGaemeLevelAtStart.enabled = true; // this to show selected unit in build mode
                            // Creeps are created after 1.5 seconds, the global attack-time factor
                            // reused here as a delay.
                            StartCoroutine(CreateCreepsDelay(GLOBAL_ATTACKTIME_PER_HIT_FACTOR));
                            // Applies the boost-performance setting again for this level when its
                            // toggle is on.
                            if (_uiManager._toggleBoostPerformance.isOn)
                            {
                                _uiManager._toggleBoostPerformance.isOn = true;
                                _uiManager.ToggleBoostPerformance_Click();
                            }
                            _uiManager.InitialiseKingSpellButtons();
                        }
                        break;
                    case GameStatusMode.InGame:
                        // First level only: the interaction guide is shown and hidden again after
                        // 16 seconds.
                        if (_ShowInteractionGuideInGame && _player._CurrentLevel == 0)
                        {
                            Action hideInteractionGuide = () => { _uiManager._ingameInteractionGuidePanel.SetActive(false); };
                            _ShowInteractionGuideInGame = false;
                            StartCoroutine(GenericMethodVoidCallDelay(16f, hideInteractionGuide));
                            _uiManager._ingameInteractionGuidePanel.SetActive(true);
                        }
                        // The level is cleared when every creep entry is null; Unity reports
                        // destroyed objects as null, and the list is filled before the state
                        // becomes InGame. The war-lord stage, where the level index equals the
                        // total, uses the branch below instead.
                        if (_CreepLevelUnits.All(x => (x == null)) && _player._CurrentLevel < _player._TotalLevel)
                        {
                            // Bonus gold is indexed by the finished level's 0-based index, e.g. 11
                            // after the first level.
                            _player._TotalCurrentGoldValue += _bonusGoldEachLevel[_player._CurrentLevel];
                            _player._TotalGoldInOverallGameForScorePurpose += _bonusGoldEachLevel[_player._CurrentLevel];

                            // From here on, _CurrentLevel is the index of the next level.
                            _player._CurrentLevel += 1;
                            // Empties the list so the destroyed entries do not count toward the
                            // next level.
                            _CreepLevelUnits.RemoveRange(0, _CreepLevelUnits.Count);
                            // Interest on gold earned during the finished level, e.g. 200 × 4 /
                            // 100 = 8, added to gold, score and the gold totals.
                            double interest = _player._GoldInCurrentLevelValue * (_player._BankInterest / 100);
                            _player._TotalCurrentGoldValue += interest;
                            _player._TotalScore += interest;
                            _player._TotalGoldInOverallGameForScorePurpose += interest;
                            _player._totalGoldGainForInterestForScorePurpose += interest;
                            // Rolls the next level's spawns now, so the build-phase info can
                            // already show their number.
                            _spawnIndexList = GenerateSpawnCreeps(); //Random spawns 
                            // Units are reactivated and reinitialised for the next level; before
                            // the war-lord stage only units that are still active are
                            // reinitialised.
                            foreach (GameObject unit in _playerUnits)
                            {
                                if (_player._CurrentLevel < _player._TotalLevel)
                                {
                                    unit.SetActive(true);
                                    unit.GetComponent<GameBaseUnitScript>().Initialise();
                                }
                                else if (unit.activeInHierarchy)
                                {
                                    unit.GetComponent<GameBaseUnitScript>().Initialise();
                                }
                            }

                            if (_player._CurrentLevel < _player._TotalLevel)
                            {
                                _displayUpgradeTrackerList.ForEach(x => x.SetActive(true));
                                // Every placed unit is activated once more after 3.5 seconds.
                                StartCoroutine(GenericMethodVoidCallDelay(3.5f, ActivateAllPlayerUnits));
                            }

                            KingPlayerUnitScript kingunitscript = _player._KingUnit.GetComponent<KingPlayerUnitScript>();
                            // The level score is 1000 + (next level index + 1) × 500, e.g. 2000
                            // after the first level; an extra 80 % is awarded when no enemy is
                            // attacking the king at that moment.
                            double score = 1000;
                            double levelscore = (score + ((_player._CurrentLevel + 1) * (score / 2)));
                            _player._LevelValueScore += levelscore;
                            _player._TotalScore += levelscore;
                            if (kingunitscript._attackingEnemyList.Count <= 0)
                            {
                                double bonus = levelscore * 0.8;
                                _player._BonusValueScore += bonus;
                                _player._TotalScore += bonus;
                            }

                            // Per-level gold and leak counters restart for the next level.
                            _player._GoldInCurrentLevelValue = 0;
                            _player._totalCurrentLevelCreepLeak = 0;
                            // A living king is reinitialised for the next level.
                            if (!GameBaseUnitScript.IsDead(_player._KingUnit))
                                _player.GetKingScript().Initialise();

                            // The interest score is 30 % of the level score times the bank rate,
                            // e.g. 2000 × 0.3 × 0.04 = 24; a flat 1000 build-value score follows.
                            double interestvalue = levelscore * 0.3 * (_player._BankInterest / 100);
                            _player._InterestValueScore += interestvalue;
                            _player._TotalScore += interestvalue;

                            _player._BuildValueScore += score;
                            _player._TotalScore += score;
                            // Normal continuation goes back to Build, except in Kid mode, which
                            // ends in victory once the next level index reaches 19. When the next
                            // index equals the total, the else branch goes straight to
                            // StartGameLevel, whose creep routine then creates the war lord.
                            if (!_player._GameOver && _player._CurrentLevel < _player._TotalLevel)
                            {
                                if (_gameLevelMode == GameLevelMode.Kid && _player._CurrentLevel >= 19)
                                {
                                    _gameStatusMode = GameStatusMode.EndGame;
                                    _player._Winning = true;
                                    _player._GameOver = true;
                                    _uiManager.ShowGameOverText(true);
                                    StartCoroutine(GameModeDelay(4.0f));
                                }
                                else
                                {
                                    _gameStatusMode = GameStatusMode.Build;
                                    _allowBuildCreeps = true;
                                    // Both entry flags are re-armed so that the next phases run
                                    // their one-time setup.
                                    _allowInitialiseBuildPhase = true;

                                    UpdateGoldText(Math.Truncate(_player._TotalCurrentGoldValue).ToString());
                                    _uiManager.ShowCompleteLevelMessage(_player._CurrentLevel);
                                    _uiManager.ToggleBoostPerformance(false);
                                }
                            }
                            else
                            {
                                _gameStatusMode = GameStatusMode.StartGameLevel;
                                _allowBuildCreeps = true;
                            }
                        }
                        else if (_player._CurrentLevel >= _player._TotalLevel && (_player._WarLordUnit != null) && GameBaseUnitScript.IsDead(_player._WarLordUnit))
                        {
                            // The war-lord stage is won once the war lord is dead.
                            _gameStatusMode = GameStatusMode.EndGame;
                            _player._Winning = true;
                            _player._GameOver = true;
                            _uiManager.ShowGameOverText(true);
                            StartCoroutine(GameModeDelay(4.0f));
                        }

                        // King is dead !!!
                        if (GameBaseUnitScript.IsDead(_player._KingUnit))
                        {
                            // A dead king ends the game as a loss; it is checked after the win
                            // checks of the same frame, so it overrides _Winning when both happen
                            // together.
                            _player._Winning = false;
                            _player._GameOver = true;
                            _gameStatusMode = GameStatusMode.EndGame;
                            _uiManager.ShowGameOverText(false);
                            // The game-over canvas appears four seconds later through
                            // GameModeDelay.
                            StartCoroutine(GameModeDelay(4.0f));
                        }
                        else if (_playerUnits.Count > 0)
                        {
                            // Once every placed unit is dead, the king's spell panel is shown.
                            if (_playerUnits.All(x => (GameBaseUnitScript.IsDead(x))))
                            {
                                _uiManager._KingSpellPanelInGame.SetActive(true);
                            }
                        }
                        break;
                    // Re-arms both entry flags without changing the state.
                    case GameStatusMode.CompleteGameLevel:
                        _allowBuildCreeps = true;
                        _allowInitialiseBuildPhase = true;
                        break;
                    case GameStatusMode.EndGame:
                        break;
                }
            }
        }

        /// <summary>
        /// Moves the in-game cameras back toward the creep area before a level starts: the rotate
        /// camera's target and parent go to z = 35 plus its stored offset, the main camera to z =
        /// 34 and the follow camera to z = 52, keeping their x and y.
        /// </summary>
        private void ResetAllCamerasInCreepPosition()
        {
            //reset Rotation
            var cen = new Vector3(0, 0, 35 + UpdateCameraPostionWithTouchScript.S_Offset_Rotate_Camera.z);
            _RotateCameraInGame.GetComponent<RotationScript>().targetPos = cen;
            _RotateCameraInGame.transform.parent.transform.position = cen;

            //reset Main_Camera
            var camera = _MainCamerInGame.transform.position;
            _MainCamerInGame.transform.position = new Vector3(
                camera.x,
                camera.y,
                34);

            //reset Follow_Camera
            camera = _FollowCameraInGame.transform.position;
            _FollowCameraInGame.transform.position = new Vector3(
                camera.x,
                camera.y,
                52);
        }

        /// <summary>
        /// Coroutine that waits for a web request to a public site to finish, then reports true
        /// when it completed without an error string.
        /// </summary>
        private IEnumerator checkInternetConnection(Action<bool> action)
        {
            WWW www = new WWW("http://google.com");
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                action(false);
            }
            else
            {
                action(true);
            }
        }

        /// <summary>
        /// Hides the banner when one exists; with no banner it does nothing.
        /// </summary>
        void HideAdmobBanner()
        {
            print("hide banner");
            if (_bannerView != null)
            {
                _bannerView.Hide();
            }
        }

        /// <summary>
        /// Test layout: sets gold to 30000 and lays every base prefab and then every upgrade prefab
        /// on a grid from (-9, 10), stepping x by 2. Upgrade prefabs are marked upgraded and
        /// coloured grey. Each unit gets the same HP scaling as a normal build but no attack-time
        /// scaling, and the three parallel lists are filled together.
        /// </summary>
        void RunTestCreateAllPlayerUnits()
        {
            _player._TotalCurrentGoldValue = 30000;
            int x = -9;
            int z = 10;
            foreach (GameObject unit in _playerUnitsFromResource)
            {
                var mapUnit = (GameObject)Instantiate(unit);
                // Row wrap: x = 11 becomes -9 and z drops by 2.
                if (x > 9)
                {
                    x = -9;
                    z -= 2;
                }

                var unitScript = mapUnit.GetComponent<GameBaseUnitScript>();
                int hp = (int)(unitScript._maxHealth * _adjustPlayerUnitHPFactor);
                hp = hp - hp % 5;
                unitScript._maxHealth = hp;
                unitScript._currentHealth = unitScript._maxHealth;
                unitScript._originTransformPosition.x = x;
                unitScript._originTransformPosition.z = z;
                unitScript.transform.position = new Vector3(x, 0, z);

                _playerUnits.Add(mapUnit);
                GameObject positionUnitObject = (GameObject)Instantiate(Resources.Load("UnitTracker"));
                positionUnitObject.transform.position += new Vector3(x, 0, z);

                _displayUpgradeTrackerList.Add(positionUnitObject);

                _hasUpgradePlayerUnitTrackList.Add(false);
                x += 2;
            }

            foreach (GameObject unit in _upgradePlayerUnitsFromResource)
            {
                var mapUnit = (GameObject)Instantiate(unit);
                if (x > 9)
                {
                    x = -9;
                    z -= 2;
                }

                var unitScript = mapUnit.GetComponent<GameBaseUnitScript>();
                int hp = (int)(unitScript._maxHealth * _adjustPlayerUnitHPFactor);
                hp = hp - hp % 5;
                unitScript._maxHealth = hp;
                unitScript._currentHealth = unitScript._maxHealth;
                unitScript._originTransformPosition.x = x;
                unitScript._originTransformPosition.z = z;

                _playerUnits.Add(mapUnit);
                GameObject positionUnitObject = (GameObject)Instantiate(Resources.Load("UnitTracker"));
                positionUnitObject.transform.position += new Vector3(x, 0, z);
                unitScript.transform.position = new Vector3(x, 0, z);

                _displayUpgradeTrackerList.Add(positionUnitObject);
                _displayUpgradeTrackerList[_displayUpgradeTrackerList.Count - 1].GetComponent<MeshRenderer>().material.color = Color.gray;

                _hasUpgradePlayerUnitTrackList.Add(true);
                x += 2;
            }
        }

        /// <summary>
        /// Test wave: one creep of every level prefab at a random position, with the current
        /// level's configured spells and the gold event hooked up; unlike CreateCreeps it applies
        /// no level scaling.
        /// </summary>
        void RuntTestCreateAllCreepUnits()
        {
            foreach (GameObject creepUnitObjectFromResource in _creepsUnitsFromResource)
            {
                // Random each creep position
                float xx = GameBaseUnitScript.S_myRandom.Next(-70, 70) / 10f;
                float zz = GameBaseUnitScript.S_myRandom.Next(350, 420) / 10f;

                GameObject creepObject = (GameObject)Instantiate(creepUnitObjectFromResource);

                CreepUnitScript creepUnitScript = creepObject.GetComponent<CreepUnitScript>();
                int level = 2;
                if (_gameLevelMode == GameLevelMode.Normalx2)
                {
                    level *= 2;
                }

                if (_gameLevelMode == GameLevelMode.NormalMix)
                {
                    GameObject unitObjectAtIndex = _creepsUnitsFromResource[_player._CurrentLevel];
                    creepUnitScript._attackType = _attackTypeCreepListInMixMode[_player._CurrentLevel];
                    creepUnitScript._armourType = _armourTypeCreepListInMixMode[_player._CurrentLevel];
                }
                creepUnitScript.SetStartPosition(new Vector3(xx, 0, zz));
                // Spell entries are keyed by the 1-based level number, hence the +1.
                CreepSpellForLevelDocument spellCreepLevel = _creepSpellForLevelList.Where(x => x.PhysicalLevel == _player._CurrentLevel + 1).FirstOrDefault();
                if (spellCreepLevel != null && spellCreepLevel.SpellList.Count > 0)
                {
                    // Single-spell levels use SelectedSpellIndex, where -1 means no spell;
                    // multi-spell levels add every index in SelectedSpellIndexList.
                    if (spellCreepLevel.SpellNumber <= 1)
                    {
                        if (spellCreepLevel.SelectedSpellIndex >= 0)
                        {
                            SpellDocument spell = spellCreepLevel.SpellList[spellCreepLevel.SelectedSpellIndex];
                            creepUnitScript.AddSpell(spell.SpellName, spell.Description, spell);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < spellCreepLevel.SelectedSpellIndexList.Count; i++)
                        {
                            int temp = spellCreepLevel.SelectedSpellIndexList[i];
                            SpellDocument spell = spellCreepLevel.SpellList[temp];
                            creepUnitScript.AddSpell(spell.SpellName, spell.Description, spell);
                        }
                    }
                }
                _CreepLevelUnits.Add(creepObject);
                // Kills report gold back through ReceiveGold.
                creepUnitScript.ReceivedGoldEvent += new CreepUnitScript.ReceivedGoldDelegate(ReceiveGold);
            }
        }

        /// <summary>
        /// Plays a clip at a world position on a temporary object that destroys itself after the
        /// clip's length; the returned source goes with it.
        /// </summary>
        public static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float volume, int priority = 128)
        {
            var tempGO = new GameObject("TempAudio");
            tempGO.transform.position = pos;
            var aSource = tempGO.AddComponent<AudioSource>();
            aSource.clip = clip;
            aSource.priority = priority;
            aSource.volume = volume;
            aSource.Play();
            Destroy(tempGO, clip.length);
            return aSource;
        }

        /// <summary>
        /// Called at each build-phase start; raises spawn damage by fixed steps at set level
        /// indices and updates the UI field. In Normal mode 0.35 becomes 0.45 at 5, 0.55 at 6, 0.75
        /// at 7, 0.85 at 10, 0.95 at 14, 1.05 at 16, 1.15 at 19 and 1.25 at 23. Level-creep damage
        /// returns to 1.0 at index 10 for modes other than Normal and Kid, and at index 12 for
        /// those two.
        /// </summary>
        public void IncreaseSpawnCreepDmgWithLevel()
        {
            if (_player._CurrentLevel == 5)
            {
                _adjustSpawnAttackDamageFactor += 0.1f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
            else if (_player._CurrentLevel == 6)
            {
                _adjustSpawnAttackDamageFactor += 0.1f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
            else if (_player._CurrentLevel == 7)
            {
                _adjustSpawnAttackDamageFactor += 0.2f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
            else if (_player._CurrentLevel == 10)
            {
                if (_gameLevelMode != GameLevelMode.Normal && _gameLevelMode != GameLevelMode.Kid)
                {
                    _adjustCreepAttackDamageFactor = 1.0f;
                }
                _adjustSpawnAttackDamageFactor += 0.1f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
            else if (_player._CurrentLevel == 12)
            {
                if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.Kid)
                {
                    _adjustCreepAttackDamageFactor = 1.0f;
                }
            }
            else if (_player._CurrentLevel == 14)
            {
                _adjustSpawnAttackDamageFactor += 0.1f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
            else if (_player._CurrentLevel == 16)
            {
                _adjustSpawnAttackDamageFactor += 0.1f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
            else if (_player._CurrentLevel == 19)
            {
                _adjustSpawnAttackDamageFactor += 0.1f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
            else if (_player._CurrentLevel == 23)
            {
                _adjustSpawnAttackDamageFactor += 0.1f;
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
            }
        }

        /// <summary>
        /// Returns the living creep farthest from the king, meaning the highest z, because the king
        /// stands at z = -33 and creeps start far up the z axis. Level creeps come first, then
        /// spawns, then the war lord, each recognised by the name prefix given at creation; null
        /// when none is alive.
        /// </summary>
        public GameObject GetFurthestCreepFromKing()
        {
            GameObject creep = _CreepLevelUnits.Where(x => (!GameBaseUnitScript.IsDead(x)) && x.name.StartsWith("LevelCreep")).OrderByDescending(x => x.transform.position.z).FirstOrDefault();
            if (creep == null)
            {
                creep = _CreepLevelUnits.Where(x => (!GameBaseUnitScript.IsDead(x)) && x.name.StartsWith("SpawnCreep")).OrderByDescending(x => x.transform.position.z).FirstOrDefault();
                if (creep == null)
                {
                    creep = _CreepLevelUnits.Where(x => (!GameBaseUnitScript.IsDead(x)) && x.name.StartsWith("WarLordBruce")).OrderByDescending(x => x.transform.position.z).FirstOrDefault();
                }
            }
            return creep;
        }

        /// <summary>
        /// Returns the nearest living creep by lowest z, preferring any creep that is attacking,
        /// then level creeps, spawns and the war lord; null when none is alive.
        /// </summary>
        public GameObject GetClosestCreepToKing()
        {
            GameObject creep = _CreepLevelUnits.Where(x => (!GameBaseUnitScript.IsDead(x)) && x.GetComponent<GameBaseUnitScript>()._isAttacking).OrderBy(x => x.transform.position.z).FirstOrDefault();
            if (creep == null)
            {
                creep = _CreepLevelUnits.Where(x => (!GameBaseUnitScript.IsDead(x)) && x.name.StartsWith("LevelCreep")).OrderBy(x => x.transform.position.z).FirstOrDefault();
            }
            if (creep == null)
            {
                creep = _CreepLevelUnits.Where(x => (!GameBaseUnitScript.IsDead(x)) && x.name.StartsWith("SpawnCreep")).OrderBy(x => x.transform.position.z).FirstOrDefault();
            }
            if (creep == null)
            {
                creep = _CreepLevelUnits.Where(x => (!GameBaseUnitScript.IsDead(x)) && x.name.StartsWith("WarLordBruce")).OrderBy(x => x.transform.position.z).FirstOrDefault();
            }
            return creep;
        }

        /// <summary>
        /// Fills _randomPlayerUnitList with four distinct prefab names and counts one roll. While
        /// at most two rolls are done and the limit allows, it takes one unit of tier 1–2, two of
        /// tier 3–5 and one of tier 6 or more; later rolls swap the low-tier pick for any unit
        /// below tier 6. Returns false once the count reaches _maxRerollAllowCount: with the limit
        /// 2, the roll in Awake returns true and the next returns false.
        /// </summary>
        public Boolean RandomReRollPlayerUnit()
        {
            _randomPlayerUnitList.Clear();
            // Pairs each prefab with its index, so the tier groups below hold indices into
            // _playerUnitsFromResource.
            var newPlayerUnitList = _playerUnitsFromResource.Select((gameObject, index) => new { gameObject, index }).ToList();
            var randomByTierLevel1Or2 = newPlayerUnitList.Where(y => y.gameObject.GetComponent<PlayerUnitScript>()._tierLevel <= 2).Select(z => z.index).ToList();
            var randomByTierLevelBetween3And6 = newPlayerUnitList.Where(y => y.gameObject.GetComponent<PlayerUnitScript>()._tierLevel > 2 && y.gameObject.GetComponent<PlayerUnitScript>()._tierLevel < 6).Select(z => z.index).ToList();
            var randomByTierLevelLessThan6 = newPlayerUnitList.Where(y => y.gameObject.GetComponent<PlayerUnitScript>()._tierLevel < 6).Select(z => z.index).ToList();
            var randomByTierLevelGreaterThan2 = newPlayerUnitList.Where(y => y.gameObject.GetComponent<PlayerUnitScript>()._tierLevel > 2).Select(z => z.index).ToList();
            var randomByTierLevelEqualOrLargetThan6 = newPlayerUnitList.Where(y => y.gameObject.GetComponent<PlayerUnitScript>()._tierLevel >= 6).Select(z => z.index).ToList();
            List<int> randomPlayerIndexList = new List<int>();
            if (_rerollPlayerUnitIndex <= _maxRerollAllowCount && _rerollPlayerUnitIndex <= 2)
            {
                randomPlayerIndexList.Add(randomByTierLevel1Or2[GameBaseUnitScript.S_myRandom.Next(0, randomByTierLevel1Or2.Count)]);
                int i = 0;
                // Draws until two different tier 3–5 indices are chosen; duplicates are drawn
                // again.
                while (i < 2)
                {
                    var index = GameBaseUnitScript.S_myRandom.Next(0, randomByTierLevelBetween3And6.Count);
                    if (!randomPlayerIndexList.Contains(randomByTierLevelBetween3And6[index]))
                    {
                        randomPlayerIndexList.Add(randomByTierLevelBetween3And6[index]);
                        i++;
                    }
                }
                randomPlayerIndexList.Add(randomByTierLevelEqualOrLargetThan6[GameBaseUnitScript.S_myRandom.Next(0, randomByTierLevelEqualOrLargetThan6.Count)]);
                randomPlayerIndexList.Sort();
            }
            else
            {
                int i = 0;
                while (i < 1)
                {
                    var index = GameBaseUnitScript.S_myRandom.Next(0, randomByTierLevelLessThan6.Count);
                    // Any tier below 6, so this pick may come from tier 3–5; the next loop skips
                    // an index that is already chosen.
                    if (!randomPlayerIndexList.Contains(randomByTierLevelLessThan6[index]))
                    {
                        randomPlayerIndexList.Add(randomByTierLevelLessThan6[index]);
                        i++;
                    }
                }
                i = 0;
                while (i < 2)
                {
                    var index = GameBaseUnitScript.S_myRandom.Next(0, randomByTierLevelBetween3And6.Count);
                    if (!randomPlayerIndexList.Contains(randomByTierLevelBetween3And6[index]))
                    {
                        randomPlayerIndexList.Add(randomByTierLevelBetween3And6[index]);
                        i++;
                    }
                }

                randomPlayerIndexList.Add(randomByTierLevelEqualOrLargetThan6[GameBaseUnitScript.S_myRandom.Next(0, randomByTierLevelEqualOrLargetThan6.Count)]);
                randomPlayerIndexList.Sort();
            }

            foreach (var item in randomPlayerIndexList)
            {
                GameObject unitObjectFromResource = _playerUnitsFromResource[item];
                PlayerUnitScript playerScript = unitObjectFromResource.GetComponent<PlayerUnitScript>();
                _randomPlayerUnitList.Add(playerScript._prefabName);
            }
            _rerollPlayerUnitIndex += 1;

            if (_rerollPlayerUnitIndex >= _maxRerollAllowCount)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This is to upgrade the king level (based on replay feedback from a player, he says the level is too short, need more stronger king/spell for the upcoming level
        /// </summary>
        public void UpgradeKingLevelwithNoAds(double HPfactor, bool adsComplete = true)
        {
            // Applies the fixed king bonuses for the upcoming 1-based level at each build start,
            // with no ad involved; with HPfactor 1 each health grant adds 10000 / 2 = 5000 to
            // current and max. Level 4 gives spells, a heal, +0.2 spell damage and health; 9
            // spells and a heal, plus more with adsComplete; 12 and 13 spells, 12 also health with
            // adsComplete; 21 +0.5 spell damage, plus damage, a heal, spells and health with
            // adsComplete. Unlike UpgradeKingLevel it shows no message and applies no cap.
            var kingScript = _player.GetKingScript();
            // _CurrentLevel is 0-based, so adding 1 gives the 1-based number of the level being
            // prepared.
            var currentLevel = _player._CurrentLevel + 1;
            if (currentLevel == 1)
            {
                //nothing here for the second level
            }
            else if (currentLevel == 4)
            {
                kingScript.InitialiseSpellCount(1);
                kingScript._healSpellCount += 1;
                kingScript.InitialiseSpellCount(1);
                _player.GetKingScript()._extraSpellDamageFactor += 0.2f;
                kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                kingScript._maxHealth += (int)(10000 * HPfactor / 2.0f);
                kingScript.UpdateKingHealthBar();
            }
            else if (currentLevel == 9)
            {
                kingScript.InitialiseSpellCount(1);
                kingScript._healSpellCount += 1;
                if (adsComplete)
                {
                    kingScript.InitialiseSpellCount(1);
                    _player.GetKingScript()._extraSpellDamageFactor += 0.3f;
                }
            }
            else if (currentLevel == 12)
            {
                kingScript.InitialiseSpellCount(1);
                if (adsComplete)
                {
                    kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                    kingScript._maxHealth += (int)(10000 * HPfactor / 2.0f);
                    kingScript.UpdateKingHealthBar();
                }
            }
            else if (currentLevel == 13)
            {
                kingScript.InitialiseSpellCount(1);
            }
            else if (currentLevel == 21)
            {
                _player.GetKingScript()._extraSpellDamageFactor += 0.5f;
                if (adsComplete)
                {
                    kingScript._attackDamagePerHitHigh += 50;
                    kingScript._attackDamagePerHitLow += 50;
                    kingScript._healSpellCount += 1;
                    kingScript.InitialiseSpellCount(3);
                    kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                    kingScript._maxHealth += (int)(10000 * HPfactor) / 2;
                    kingScript.UpdateKingHealthBar();
                }
            }
        }

        /// <summary>
        /// This is the most important method : Do not change unless you know what you are going after
        /// This is to upgrade the king level (based on replay feedback from a player, he says the level is too short, need more stronger king/spell for the upcoming level
        /// </summary>
        public bool UpgradeKingLevel(double HPfactor, bool adsComplete, bool testMode = false)
        {
            // Grants the bonus tied to the upcoming 1-based level (7, 10, 14, 17, 20, 23, 24, 26,
            // 27, 28 or 29). With testMode nothing changes and it only reports whether such a
            // bonus exists. Otherwise entries going to bonusList always apply, entries going to
            // limitBonusList need adsComplete, and the return value says whether any bonus was
            // granted.
            if (HPfactor > 2)
            {
                // Factors above 2 fall back to 1, e.g. 2.5 grants 10000 rather than 25000 health
                // at level 7; exactly 2 is kept.
                HPfactor = 1;
            }
            // Bonus names collected for the message; limitBonusList holds the ones granted only
            // with adsComplete.
            List<string> bonusList = new List<string>();
            List<string> limitBonusList = new List<string>();
            string BONUS_1 = "Cast spells";
            string BONUS_2 = "Extra health";
            string BONUS_3 = "Heal spell";
            string BONUS_4 = "Reroll";
            string BONUS_5 = "Armour";
            string BONUS_6 = "Attack damage";
            string BONUS_7 = "Upgrade spell";
            string BONUS_8 = "Recover health";
            string BONUS_9 = "Value Interest";
            string BONUS_10 = "Bank Interest";
            // Set when a bonus level matched, which triggers the message, the health cap and the
            // spell-factor cap below.
            bool isDirty = false;
            var kingScript = _player.GetKingScript();
            var currentLevel = _player._CurrentLevel + 1;
            if (currentLevel == 1)
            {
                //nothing here for the second level
            }
            else if (currentLevel == 7)
            {
                // Every bonus branch returns before changing anything when testMode is set.
                if (testMode) { return true; }
                isDirty = true;
                // Level 7: InitialiseSpellCount(2), full-size health and an extra reroll always;
                // adsComplete adds +20 damage.
                kingScript.InitialiseSpellCount(2);
                bonusList.Add(BONUS_1);

                // Full-size grant, 10000 × HPfactor to both current and max, e.g. 13000 with a
                // finished ad's factor 1.3.
                kingScript._currentHealth += (int)(10000 * HPfactor);
                kingScript._maxHealth += (int)(10000 * HPfactor);
                bonusList.Add(BONUS_2);
                kingScript.UpdateKingHealthBar();

                {
                    // The reroll always comes with level 7; only the +20 damage depends on
                    // adsComplete.
                    _maxRerollAllowCount += 1;
                    bonusList.Add(BONUS_4);
                    if (adsComplete)
                    {
                        kingScript._attackDamagePerHitHigh += 20;
                        kingScript._attackDamagePerHitLow += 20;
                        limitBonusList.Add(BONUS_6);
                    }
                }
            }
            else if (currentLevel == 10)
            {
                // Level 10: spells, half-size health, +2 armour and +0.3 spell damage always;
                // adsComplete adds a reroll, +20 damage, bank interest and a heal.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(1);
                bonusList.Add(BONUS_1);

                // Half-size grant, e.g. 10000 × 1.3 / 2 = 6500 with a finished ad.
                kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                kingScript._maxHealth += (int)(10000 * HPfactor / 2.0f);
                kingScript.UpdateKingHealthBar();
                bonusList.Add(BONUS_2);

                kingScript._armour += 2;
                bonusList.Add(BONUS_5);
                _player.GetKingScript()._extraSpellDamageFactor += 0.3f;
                bonusList.Add(BONUS_7);

                if (adsComplete)
                {
                    _maxRerollAllowCount += 1;
                    limitBonusList.Add(BONUS_4);

                    kingScript._attackDamagePerHitHigh += 20;
                    kingScript._attackDamagePerHitLow += 20;
                    limitBonusList.Add(BONUS_6);

                    // Bank interest rises 1.5 points in Normalx2 and 3 points otherwise.
                    if (_gameLevelMode == GameLevelMode.Normalx2)
                    {
                        _player._BankInterest += 1.5;
                    }
                    else
                    {
                        _player._BankInterest += 3;
                    }
                    _uiManager.UpdateInfoTopScreenForBothInBuildAndInGame();
                    limitBonusList.Add(BONUS_10);

                    kingScript._healSpellCount += 1;
                    limitBonusList.Add(BONUS_3);
                }
            }
            else if (currentLevel == 14)
            {
                // Level 14: InitialiseSpellCount(2), a heal and +0.25 spell damage, with no
                // ad-only extras.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(2);
                bonusList.Add(BONUS_1);

                kingScript._healSpellCount += 1;
                bonusList.Add(BONUS_3);

                _player.GetKingScript()._extraSpellDamageFactor += 0.25f;
                bonusList.Add(BONUS_7);
            }
            else if (currentLevel == 17)
            {
                // Level 17: InitialiseSpellCount(2) and +1 armour; adsComplete adds a reroll, a
                // heal, half-size health, +20 damage, +0.25 spell damage, InitialiseSpellCount(1)
                // and a higher interest offset.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(2);
                bonusList.Add(BONUS_1);

                kingScript._armour += 1;
                bonusList.Add(BONUS_5);
                if (adsComplete)
                {
                    _maxRerollAllowCount += 1;
                    limitBonusList.Add(BONUS_4);

                    kingScript._healSpellCount += 1;
                    limitBonusList.Add(BONUS_3);

                    kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                    kingScript._maxHealth += (int)(10000 * HPfactor) / 2;
                    kingScript.UpdateKingHealthBar();
                    limitBonusList.Add(BONUS_2);

                    kingScript._attackDamagePerHitHigh += 20;
                    kingScript._attackDamagePerHitLow += 20;
                    limitBonusList.Add(BONUS_6);

                    _player.GetKingScript()._extraSpellDamageFactor += 0.25f;
                    limitBonusList.Add(BONUS_7);

                    kingScript.InitialiseSpellCount(1);
                    limitBonusList.Add(BONUS_1);

                    // The interest offset rises by 0.25 in Normalx2 and by 0.5 otherwise.
                    if (_gameLevelMode == GameLevelMode.Normalx2)
                    {
                        _player._default_offset_bank_interest += 0.25;
                    }
                    else
                    {
                        _player._default_offset_bank_interest += 0.5;
                    }
                    limitBonusList.Add(BONUS_9);
                }
            }
            else if (currentLevel == 20)
            {
                // Level 20: InitialiseSpellCount(2) and +0.5 spell damage; adsComplete adds +3
                // armour in two steps, a reroll, half-size health, a heal and +40 damage.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(2);
                bonusList.Add(BONUS_1);

                _player.GetKingScript()._extraSpellDamageFactor += 0.5f;
                bonusList.Add(BONUS_7);
                if (adsComplete)
                {
                    kingScript._armour += 2;
                    limitBonusList.Add(BONUS_5);

                    _maxRerollAllowCount += 1;
                    limitBonusList.Add(BONUS_4);

                    kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                    kingScript._maxHealth += (int)(10000 * HPfactor) / 2;
                    kingScript.UpdateKingHealthBar();
                    limitBonusList.Add(BONUS_2);

                    kingScript._healSpellCount += 1;
                    limitBonusList.Add(BONUS_3);

                    kingScript._armour += 1;
                    limitBonusList.Add(BONUS_5);

                    kingScript._attackDamagePerHitHigh += 40;
                    kingScript._attackDamagePerHitLow += 40;
                    limitBonusList.Add(BONUS_6);
                }
            }
            else if (currentLevel == 23 && adsComplete)
            {
                // Level 23 matches only with adsComplete, so without it even testMode reports no
                // bonus.
                if (testMode) { return true; }
                isDirty = true;
                if (adsComplete)
                {
                    kingScript.InitialiseSpellCount(2);
                    bonusList.Add(BONUS_1);

                    kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                    kingScript._maxHealth += (int)(10000 * HPfactor) / 2;
                    kingScript.UpdateKingHealthBar();
                    limitBonusList.Add(BONUS_2);

                    kingScript._healSpellCount += 1;
                    limitBonusList.Add(BONUS_3);

                    kingScript._armour += 1;
                    limitBonusList.Add(BONUS_5);

                    kingScript._attackDamagePerHitHigh += 50;
                    kingScript._attackDamagePerHitLow += 50;
                    limitBonusList.Add(BONUS_6);
                }
            }
            else if (currentLevel == 24)
            {
                // Level 24: spells, +2 spell damage, half-size health and a heal always;
                // adsComplete adds a quarter-size health grant, a reroll, armour, +50 damage and
                // half of the missing health.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(4);
                bonusList.Add(BONUS_1);

                _player.GetKingScript()._extraSpellDamageFactor += 2f;
                bonusList.Add(BONUS_7);

                kingScript._currentHealth += (int)(10000 * HPfactor / 2.0f);
                kingScript._maxHealth += (int)(10000 * HPfactor) / 2;
                kingScript.UpdateKingHealthBar();
                bonusList.Add(BONUS_2);

                kingScript._healSpellCount += 1;
                bonusList.Add(BONUS_3);

                if (adsComplete)
                {
                    // Quarter-size grant on top of the half-size one, e.g. 2500 with HPfactor 1.
                    int hp = (int)(10000 * HPfactor / 4.0f);
                    kingScript._currentHealth += hp;
                    kingScript._maxHealth += hp;
                    kingScript.UpdateKingHealthBar();
                    limitBonusList.Add(BONUS_2);

                    _maxRerollAllowCount += 1;
                    limitBonusList.Add(BONUS_4);

                    kingScript._armour += 1;
                    limitBonusList.Add(BONUS_5);

                    kingScript._attackDamagePerHitHigh += 50;
                    kingScript._attackDamagePerHitLow += 50;
                    limitBonusList.Add(BONUS_6);

                    // Restores half of the missing health, e.g. 40000 of 50000 becomes 45000; the
                    // clamp keeps current at or below max.
                    kingScript._currentHealth += ((kingScript._maxHealth - kingScript._currentHealth) / 2.0f);
                    if (kingScript._currentHealth > kingScript._maxHealth)
                    {
                        kingScript._currentHealth = kingScript._maxHealth;
                    }
                    limitBonusList.Add(BONUS_8);
                }
            }
            else if ((currentLevel == 26) && adsComplete)
            {
                // Level 26 also needs adsComplete to match at all.
                if (testMode) { return true; }
                isDirty = true;
                _player.GetKingScript()._extraSpellDamageFactor += 2f;
                bonusList.Add(BONUS_7);

                if (adsComplete)
                {
                    kingScript.InitialiseSpellCount(2);
                    bonusList.Add(BONUS_1);

                    kingScript._healSpellCount += 1;
                    bonusList.Add(BONUS_3);
                }
            }
            else if (currentLevel == 27)
            {
                // Level 27: spells, +3 spell damage, +50 damage and a heal always; adsComplete
                // adds armour, full-size health and half of the missing health.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(3);
                bonusList.Add(BONUS_1);

                _player.GetKingScript()._extraSpellDamageFactor += 3;
                bonusList.Add(BONUS_7);

                kingScript._attackDamagePerHitHigh += 50;
                kingScript._attackDamagePerHitLow += 50;
                bonusList.Add(BONUS_6);

                kingScript._healSpellCount += 1;
                bonusList.Add(BONUS_3);

                if (adsComplete)
                {
                    kingScript._armour += 1;
                    limitBonusList.Add(BONUS_5);

                    kingScript._currentHealth += (int)(10000 * HPfactor);
                    kingScript._maxHealth += (int)(10000 * HPfactor);
                    kingScript.UpdateKingHealthBar();
                    limitBonusList.Add(BONUS_2);

                    kingScript._currentHealth += ((kingScript._maxHealth - kingScript._currentHealth) / 2.0f);
                    if (kingScript._currentHealth > kingScript._maxHealth)
                    {
                        kingScript._currentHealth = kingScript._maxHealth;
                    }
                    limitBonusList.Add(BONUS_8);
                }
            }
            else if (currentLevel == 28)
            {
                // Level 28: spells, +2 spell damage and half of the missing health always;
                // adsComplete adds a heal and +50 damage.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(3);
                bonusList.Add(BONUS_1);

                _player.GetKingScript()._extraSpellDamageFactor += 2f;
                kingScript._currentHealth += ((kingScript._maxHealth - kingScript._currentHealth) / 2.0f);
                if (kingScript._currentHealth > kingScript._maxHealth)
                {
                    kingScript._currentHealth = kingScript._maxHealth;
                }
                bonusList.Add(BONUS_7);
                bonusList.Add(BONUS_8);

                if (adsComplete)
                {
                    kingScript._healSpellCount += 1;
                    bonusList.Add(BONUS_3);

                    kingScript._attackDamagePerHitHigh += 50;
                    kingScript._attackDamagePerHitLow += 50;
                    limitBonusList.Add(BONUS_6);
                }
            }
            else if (currentLevel == 29)
            {
                // Level 29: spells, +3 spell damage, a heal and +2 armour always; adsComplete adds
                // a second heal, half of the missing health and +100 damage.
                if (testMode) { return true; }
                isDirty = true;
                kingScript.InitialiseSpellCount(4);
                bonusList.Add(BONUS_1);

                _player.GetKingScript()._extraSpellDamageFactor += 3;
                bonusList.Add(BONUS_7);

                kingScript._healSpellCount += 1;
                bonusList.Add(BONUS_3);

                kingScript._armour += 2;
                bonusList.Add(BONUS_5);

                if (adsComplete)
                {
                    kingScript._healSpellCount += 1;

                    kingScript._currentHealth += ((kingScript._maxHealth - kingScript._currentHealth) / 2.0f);
                    if (kingScript._currentHealth > kingScript._maxHealth)
                    {
                        kingScript._currentHealth = kingScript._maxHealth;
                    }
                    limitBonusList.Add(BONUS_8);

                    kingScript._attackDamagePerHitHigh += 100;
                    kingScript._attackDamagePerHitLow += 100;
                    limitBonusList.Add(BONUS_6);
                }
            }

            // After any granted bonus: cap health, show the bonus message and cap the spell-damage
            // factor at 20.
            if (isDirty)
            {
                // Above the 60000 cap both values are set to it, which also refills current
                // health.
                if (_player.GetKingScript()._maxHealth > KING_MAX_HP)
                {
                    _player.GetKingScript()._maxHealth = KING_MAX_HP;
                    _player.GetKingScript()._currentHealth = 60000;
                }
                if (adsComplete)
                {
                    // API-22 players with a connection get the Playing wording, everyone else the
                    // Watching wording.
                    if (_androidAPILevel == 22 && _hasInternetConnection)
                    {
                        _uiManager._unitInfoText.text = "Thanks for Playing\nYou received Extra BONUSES !!!\n";
                    }
                    else
                    {
                        _uiManager._unitInfoText.text = "Thanks for Watching\nYou received Extra BONUSES !!!\n";
                    }
                }
                else
                {
                    _uiManager._unitInfoText.text = "You received BONUSES !!!\n";
                }
                // The message lists the bonuses joined by commas, then the ad-only ones on a line
                // of their own when any were granted.
                string bonusString = "You have gain the following:\n" + string.Join(",", bonusList.ToArray());
                string limitBonusString = string.Empty;
                if (limitBonusList.Count > 0)
                {
                    limitBonusString = "\n" + string.Join(",", limitBonusList.ToArray());
                }
                _uiManager._unitInfoText.text += bonusString + limitBonusString;
                _uiManager._unitInfoText.text += "\nEnjoy your next level !!!";
                _uiManager.UpdateInfoTopScreenForBothInBuildAndInGame();

                if ((_player.GetKingScript()._extraSpellDamageFactor) > 20)
                {
                    _player.GetKingScript()._extraSpellDamageFactor = 20;
                }
            }

            // testMode already returned inside every bonus branch, so reaching here in testMode
            // means no bonus applies.
            if (testMode) { return false; }
            return isDirty;
        }

        /// <summary>
        /// Sets up a new game for the chosen mode and enters Build: difficulty factors (mirrored
        /// into the UI fields), starting gold and bank interest, random types for NormalMix, the
        /// king at z = -33 with mode-specific health, and the first spawn roll. The UI text-changed
        /// handlers are called after the fields have been written.
        /// </summary>
        public void InitialiseGameLevelMode(GameLevelMode levelMode)
        {
            _gameLevelMode = levelMode;
            if (_gameLevelMode == GameLevelMode.Normal)
            {
                _adjustPlayerUnitHPFactor = 1.2f;
                _adjustSpawnAttackDamageFactor = 0.35f;
                _adjustCreepAttackDamageFactor = 0.90f;
                _player._TotalCurrentGoldValue = 300;
                _player._BankInterest = 4;

                _uiManager._playerUnitHPInputField.text = _adjustPlayerUnitHPFactor.ToString();
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
                _uiManager._creepUnitDamageInputField.text = _adjustCreepAttackDamageFactor.ToString();

            }
            else if (_gameLevelMode == GameLevelMode.Kid)
            {
                _adjustPlayerUnitHPFactor = 1.2f;
                _adjustSpawnAttackDamageFactor = 0.35f;
                _adjustCreepAttackDamageFactor = 0.85f;
                _player._BankInterest = 4;
                _player._TotalCurrentGoldValue = 300;
                _uiManager._playerUnitHPInputField.text = _adjustPlayerUnitHPFactor.ToString();
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
                _uiManager._creepUnitDamageInputField.text = _adjustCreepAttackDamageFactor.ToString();
            }
            else if (_gameLevelMode == GameLevelMode.Normalx2)
            {
                _adjustPlayerUnitHPFactor = 1.2f;
                _adjustSpawnAttackDamageFactor = 1.2f;
                _adjustCreepAttackDamageFactor = 0.90f;
                _player._TotalCurrentGoldValue = 600;
                _player._BankInterest = 2;

                _uiManager._playerUnitHPInputField.text = _adjustPlayerUnitHPFactor.ToString();
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
                _uiManager._creepUnitDamageInputField.text = _adjustCreepAttackDamageFactor.ToString();
                // Normalx2 halves the bank-interest offset.
                _player._default_offset_bank_interest = _player._default_offset_bank_interest / 2; // this is x2 harder, so same as a half of the original game
            }
            else
            {
                // Other modes, NormalMix included: spawn factor 0.5 and level-creep factor 1.0.
                _adjustPlayerUnitHPFactor = 1.2f;
                _adjustSpawnAttackDamageFactor = 0.50f;
                _adjustCreepAttackDamageFactor = 1f;
                _player._TotalCurrentGoldValue = 300;
                _player._BankInterest = 4;

                _uiManager._playerUnitHPInputField.text = _adjustPlayerUnitHPFactor.ToString();
                _uiManager._creepSpawnUnitDamageInputField.text = _adjustSpawnAttackDamageFactor.ToString();
                _uiManager._creepUnitDamageInputField.text = _adjustCreepAttackDamageFactor.ToString();
            }

            // Rolls one attack and one armour type, 0 to 4, per creep prefab and per player
            // prefab; the lists are appended to, so they must start empty for the indices to line
            // up.
            if (_gameLevelMode == GameLevelMode.NormalMix)
            {
                foreach (GameObject creepUnitObjectFromResource in _creepsUnitsFromResource)
                {
                    _attackTypeCreepListInMixMode.Add((AttackType)GameBaseUnitScript.S_myRandom.Next(0, 5));
                    _armourTypeCreepListInMixMode.Add((ArmourType)GameBaseUnitScript.S_myRandom.Next(0, 5));
                }

                foreach (GameObject playerUnitObjectFromResource in _playerUnitsFromResource)
                {
                    _attackTypePlayerListInMixMode.Add((AttackType)GameBaseUnitScript.S_myRandom.Next(0, 5));
                    _armourTypePlayerListInMixMode.Add((ArmourType)GameBaseUnitScript.S_myRandom.Next(0, 5));
                }
            }

            _uiManager._CreepFloorForLoadGame.SetActive(false);
            // Starting gold counts as earned gold for the build-score ratio.
            _player._TotalGoldInOverallGameForScorePurpose = _player._TotalCurrentGoldValue;
            _uiManager.AdjustCreepAttackDamageFactor_TextChanged();
            _uiManager.AdjustPlayerUnitHPFactor_TextChanged();
            _uiManager.AdjustCreepSpawnAttackDamageFactor_TextChanged();
            _gameStatusMode = GameStatusMode.Build;
            _uiManager.SetActiveCanvas(GameStatusMode.Build);
            _uiManager.UpdateInfoTopScreenForBothInBuildAndInGame();
            SetActiveBuildCamera();
            // The king is loaded from Resources and named King.
            _player._KingUnit = (GameObject)Instantiate(Resources.Load("King/King"));
            _player._KingUnit.name = "King";
            _player._KingUnit.transform.position = new Vector3(0f, 0f, -33);
            // King health: 20000 in Normalx2, 10000 in Kid, 8000 otherwise.
            if (_gameLevelMode == GameLevelMode.Normalx2)
            {
                _player.GetKingScript()._maxHealth = 20000;
                _player.GetKingScript()._currentHealth = _player.GetKingScript()._maxHealth;
            }
            else if (_gameLevelMode == GameLevelMode.Kid)
            {
                _player.GetKingScript()._maxHealth = KING_HP;
                _player.GetKingScript()._currentHealth = _player.GetKingScript()._maxHealth;
            }
            else
            {
                _player.GetKingScript()._maxHealth = 8000;
                _player.GetKingScript()._currentHealth = _player.GetKingScript()._maxHealth;
            }

            // The king also gets the global 1.5 attack-time scaling.
            _player.GetKingScript()._attackSpeedPerDamage *= GLOBAL_ATTACKTIME_PER_HIT_FACTOR;
            // First spawn roll, for level 1.
            _spawnIndexList = GenerateSpawnCreeps();
        }
        /// <summary>
        /// Coroutine helpers: each waits (to the end of the frame or for the given seconds) and
        /// then calls the delegate with the stored argument; they run only when started with
        /// StartCoroutine.
        /// </summary>
        public static IEnumerator GenericMethodVoidEndOfFrameCallDelay(Action methodVoidName)
        {
            yield return new WaitForEndOfFrame();
            methodVoidName();
        }

        public static IEnumerator GenericMethodVoidCallDelay(float delay, Action methodVoidName)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName();
        }

        public static IEnumerator GenericMethodVoidCallDelay(float delay, Action<GameObject> methodVoidName, GameObject arg1)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(arg1);
        }

        public static IEnumerator GenericMethodVoidCallDelay(float delay, Action<int> methodVoidName, int arg1)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(arg1);
        }

        public static IEnumerator GenericMethodVoidCallDelay(float delay, Action<bool> methodVoidName, bool arg1)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(arg1);
        }

        /// <summary>
        /// The delegate's return value is discarded.
        /// </summary>
        public static IEnumerator GenericMethodCallDelay(float delay, Func<string> methodName)
        {
            yield return new WaitForSeconds(delay);
            methodName();
        }

        public static IEnumerator GenericMethodCallDelay(float delay, Func<string, int> methodName, string arg1)
        {
            yield return new WaitForSeconds(delay);
            methodName(arg1);
        }

        private void ActivateAllPlayerUnits()
        {
            _playerUnits.ForEach(x => x.SetActive(true));
        }

        /// <summary>
        /// Selects the placed unit in the given grid cell, if any: restores the previous
        /// selection's tracker colour, records the new index, moves and sizes the attack-radius
        /// marker and shows the unit's stats and upgrade offer. Passing false for
        /// allowDeleteBuildIndex keeps the chosen build button, which the occupied-cell build path
        /// relies on.
        /// </summary>
        private void SelectingUnitToUpgrade(Vector3InInt coordInInt, bool allowDeleteBuildIndex = true)
        {
            GameObject playeryUnit = _playerUnits.Where(x => CompareVector3Int(x.transform.GetComponent<GameBaseUnitScript>()._originTransformPosition, coordInInt)).FirstOrDefault();
            if (playeryUnit)
            {
                // Reset status for tracker
                if (_selectedIndexForExistedPlayerUnit >= 0 && _selectedIndexForExistedPlayerUnit < _displayUpgradeTrackerList.Count)
                {
                    if (_hasUpgradePlayerUnitTrackList[_selectedIndexForExistedPlayerUnit])
                    {
                        _displayUpgradeTrackerList[_selectedIndexForExistedPlayerUnit].GetComponent<MeshRenderer>().material.color = _colorUpgraded;
                    }
                    else
                    {
                        _displayUpgradeTrackerList[_selectedIndexForExistedPlayerUnit].GetComponent<MeshRenderer>().material.color = _colorNonUpgrade;
                    }
                }
                // Reset first, so a unit missing from the list leaves nothing selected.
                _selectedIndexForExistedPlayerUnit = -1;
                for (int i = 0; i < _playerUnits.Count; i++)
                {
                    if (_playerUnits[i] == playeryUnit)
                    {
                        _selectedIndexForExistedPlayerUnit = i;
                        _selectedUnitRadiusAttackUnitTrackerForBuildMode.SetActive(true);
                        _selectedUnitRadiusAttackUnitTrackerForBuildMode.transform.position = new Vector3(_displayUpgradeTrackerList[i].transform.position.x, _selectedUnitRadiusAttackUnitTrackerForBuildMode.transform.position.y,
                            _displayUpgradeTrackerList[i].transform.position.z);
                        EnemyControlTracker.SetTrackerSize(_selectedUnitRadiusAttackUnitTrackerForBuildMode.transform.GetChild(0).gameObject, _playerUnits[_selectedIndexForExistedPlayerUnit], true);

                        GameBaseUnitScript xmlPortal = _playerUnits[_selectedIndexForExistedPlayerUnit].GetComponent<GameBaseUnitScript>();
                        // With canUseAdjustFactor false the text shows the instance's
                        // already-scaled HP and attack time instead of scaling them again.
                        _uiManager._unitInfoText.text = GetUnitTextInfo(xmlPortal, Environment.NewLine, false);
                        break;
                    }
                    else
                    {
                        // Entries checked before the match hide the marker; the loop stops at the
                        // match, which shows it again.
                        _selectedUnitRadiusAttackUnitTrackerForBuildMode.SetActive(false);
                    }
                }

                // Upgrade-offer text; it is empty for already-upgraded units, which leaves the
                // panel text unchanged.
                string status = UpdateSelectUnitUIStatus();
                if (!string.IsNullOrEmpty(status))
                {
                    _uiManager._upgradeUnitInfoText.text = status;
                }

                if (allowDeleteBuildIndex)
                {
                    _uiManager.selectedBuildButtonWithIndex = -1;
                }
            }
        }

        /// <summary>
        /// For the selected unit, shows the radius marker and, when it is not yet upgraded, enables
        /// selling, looks up the upgrade prefab with the same link name and enables Upgrade only if
        /// gold covers its cost. Returns the upgrade description, prefixed by a warning when gold
        /// is short, or an empty string when nothing is selected, the unit is upgraded or no
        /// upgrade prefab exists.
        /// </summary>
        private string UpdateSelectUnitUIStatus()
        {
            if (_selectedIndexForExistedPlayerUnit >= 0)
            {
                _selectedUnitRadiusAttackUnitTrackerForBuildMode.SetActive(true);
                if (_hasUpgradePlayerUnitTrackList[_selectedIndexForExistedPlayerUnit] == false)
                {
                    _uiManager._sellButton.GetComponent<Button>().interactable = true;
                    GameBaseUnitScript selectedUnitScript = _playerUnits[_selectedIndexForExistedPlayerUnit].GetComponent<GameBaseUnitScript>();
                    string selectedUnitPrefabLinkName = selectedUnitScript._linkName;
                    GameObject upgradeUnitObject = _upgradePlayerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._linkName == selectedUnitPrefabLinkName).FirstOrDefault();
                    if (upgradeUnitObject != null)
                    {
                        GameBaseUnitScript upgradeUnitScript = upgradeUnitObject.GetComponent<GameBaseUnitScript>();
                        _uiManager._upgradeUnitInfoPanel.SetActive(true);
                        if (_player._TotalCurrentGoldValue >= Convert.ToInt32(upgradeUnitScript._goldCost))
                        {
                            _uiManager._upgradeButton.GetComponent<Button>().interactable = true;
                            return GetUpgradeUnitTextInfo(upgradeUnitScript, string.Empty);
                        }
                        else
                        {
                            _uiManager._upgradeButton.GetComponent<Button>().interactable = false;
                            return "Not enough gold to upgrade !!!\n" + GetUpgradeUnitTextInfo(upgradeUnitScript, string.Empty);
                        }
                    }
                    else
                    {
                        _uiManager._upgradeUnitInfoPanel.SetActive(true);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// After the delay, builds the wave and switches to InGame. Regular levels create the
        /// level-creep prefab with the same index plus the pre-rolled spawns; the war-lord stage
        /// plays a spark effect for five seconds and creates the war lord at z = 40, with health ×
        /// 1 in Normal and Kid, × 1.5 in Normalx2 and × 1.2 otherwise.
        /// </summary>
        private IEnumerator CreateCreepsDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (_player._CurrentLevel < _player._TotalLevel)
            {
                if (_allowRunTest)
                {
                    RuntTestCreateAllCreepUnits();
                }
                else
                {
                    GameObject creepObjectFromResource = _creepsUnitsFromResource[_player._CurrentLevel];
                    CreateCreeps(creepObjectFromResource);
                    List<GameObject> spawnList = CreateSpawnCreeps(_spawnIndexList);
                    _CreepLevelUnits.AddRange(spawnList);
                }
                _gameStatusMode = GameStatusMode.InGame;
            }
            else
            {
                GameObject particle = (GameObject)Instantiate(Resources.Load("SpellParticles/Detonator-Crazysparks"));
                particle.transform.position = new Vector3(0f, 0f, 40f);
                Destroy(particle, 5.0f);
                _player._WarLordUnit = (GameObject)Instantiate(Resources.Load("WarLord/WarLordBruce"));
                _CreepLevelUnits.Add(_player._WarLordUnit);
                _player._WarLordUnit.transform.position = new Vector3(0f, 0f, 40f);
                float hpFactor = 1.2f;
                if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.Kid)
                {
                    hpFactor = 1;
                }
                else if (_gameLevelMode == GameLevelMode.Normalx2)
                {
                    hpFactor = GLOBAL_ATTACKTIME_PER_HIT_FACTOR;
                }
                GameBaseUnitScript lordScript = _player._WarLordUnit.GetComponent<GameBaseUnitScript>();
                lordScript._attackSpeedPerDamage *= GLOBAL_ATTACKTIME_PER_HIT_FACTOR;
                lordScript._maxHealth = (int)(lordScript._maxHealth * hpFactor);
                lordScript._currentHealth = lordScript._maxHealth;
                _gameStatusMode = GameStatusMode.InGame;
            }
        }

        /// <summary>
        /// Shows the interstitial if it is loaded, pausing all audio first, and shows the banner
        /// when one exists; when the interstitial is not loaded, audio is unpaused.
        /// </summary>
        public void ShowAdMobAdvertising()
        {
            // Show Ads Mob
            if (_interstitial != null)
            {
                if (_interstitial.IsLoaded())
                {
                    AudioListener.pause = true;
                    _interstitial.Show();
                }
                else
                {
                    if (AudioListener.pause)
                        AudioListener.pause = false;
                }
            }

            if (_bannerView != null)
            {
                Debug.Log("Show Admob Banner!!!!");
                _bannerView.Show();
            }
        }

        /// <summary>
        /// Coroutine: after the delay sets the object's active state, inactive by default.
        /// </summary>
        public IEnumerator GenericDisableObjectDelay(float delay, GameObject go, bool active = false)
        {
            yield return new WaitForSeconds(delay);
            go.SetActive(active);
        }

        /// <summary>
        /// Coroutine: after the delay turns the health-bar toggle on and runs its click handler.
        /// </summary>
        private IEnumerator HideHealthBarDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _uiManager._toggleHealthBar.isOn = true;
            _uiManager.ToggleHealthBar_click();
        }

        /// <summary>
        /// Coroutine: after the delay shows the canvas for whatever state is current by then, which
        /// is how the game-over screen appears.
        /// </summary>
        private IEnumerator GameModeDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _uiManager.SetActiveCanvas(_gameStatusMode);
        }

        /// <summary>
        /// Grid cells match on x and z only; y is ignored.
        /// </summary>
        private bool CompareVector3Int(Vector3InInt a, Vector3InInt b)
        {
            return ((a.x == b.x) && (a.z == b.z));
        }

        public void SetActiveBuildCamera()
        {
            SetActiveCamera(BuildCamera);
        }

        /// <summary>
        /// Advances to the next in-game camera, wrapping after the last, remembers it as the
        /// player's choice and refreshes the canvas; with three cameras, starting from 0 the
        /// indices go 1, 2, 0.
        /// </summary>
        public void ChangeCameraInGameMode()
        {
            if (InGameCameraSelectedIndex < InGameCameras.Length - 1)
            {
                InGameCameraSelectedIndex += 1;
            }
            else
            {
                InGameCameraSelectedIndex = 0;
            }
            _uiManager.SetActiveCanvas(_gameStatusMode);
            _userSelectedCamera = InGameCameras[InGameCameraSelectedIndex];
            SetActiveCamera(InGameCameras[InGameCameraSelectedIndex]);
        }

        /// <summary>
        /// Marks unit selectedIndex as upgraded in the tracker list and on the unit, and colours
        /// its tracker; the index must be valid in all three parallel lists.
        /// </summary>
        public void ShowUpgradePlayerUnit(int selectedIndex)
        {
            _hasUpgradePlayerUnitTrackList[selectedIndex] = true;
            _playerUnits[selectedIndex].GetComponent<GameBaseUnitScript>()._upgraded = true;
            _displayUpgradeTrackerList[selectedIndex].GetComponent<MeshRenderer>().material.color = _colorUpgraded;
        }

        /// <summary>
        /// Loads a TextAsset from Resources by name and parses its whole text as one XML element.
        /// </summary>
        public XElement ReadDataConfig(string fileName)
        {
            TextAsset _textAsset = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
            XElement unitList = XElement.Parse(_textAsset.text);
            return unitList;
        }

        /// <summary>
        /// Builds _creepSpellForLevelList from the CreepSpellConfig resource, one entry per Creep
        /// element with its level, spell count, optional RandomWithNone flag and distinct Spell
        /// children. Each spell's chance range is read, made negative for reduction spells, ordered
        /// and rolled once into a fixed percentage for the whole game. The spells for each level
        /// are also chosen here, once, so every creep of a level carries the same spells.
        /// </summary>
        private void ReadCreepSpellForLevels()
        {
            XElement creepXEList = ReadDataConfig("CreepSpellConfig");
            foreach (XElement unitXml in creepXEList.Elements("Creep"))
            {
                CreepSpellForLevelDocument creepDoc = new CreepSpellForLevelDocument();
                // Level is the 1-based level number that other methods compare with _CurrentLevel
                // + 1.
                int.TryParse(unitXml.Attribute("Level").Value, out creepDoc.PhysicalLevel);
                // An unparsable SpellNumber means one spell.
                if (!int.TryParse(unitXml.Attribute("SpellNumber").Value, out creepDoc.SpellNumber))
                {
                    creepDoc.SpellNumber = 1;
                }
                if (unitXml.Attribute("RandomWithNone") != null)
                {
                    Boolean.TryParse(unitXml.Attribute("RandomWithNone").Value, out creepDoc.RandomWithNone);
                }
                foreach (XElement spellXE in unitXml.Element("Spells").Elements("Spell"))
                {
                    // A spell name already listed for this level is ignored; the first occurrence
                    // wins.
                    if (creepDoc.SpellList.Count(x => x.SpellName == spellXE.Value) <= 0)
                    {
                        SpellDocument spell = new SpellDocument();
                        spell.SpellName = spellXE.Value;

                        // Flags and ranges that are present but unparsable fall back to false and
                        // 1; absent attributes keep the SpellDocument's own defaults.
                        if (spellXE.Attribute("MustHaveSpell") != null && !Boolean.TryParse(spellXE.Attribute("MustHaveSpell").Value, out spell.MustHaveSpell))
                        {
                            spell.MustHaveSpell = false;
                        }

                        if (spellXE.Attribute("MustHaveSpellInGroupOption") != null && !Boolean.TryParse(spellXE.Attribute("MustHaveSpellInGroupOption").Value, out spell.MustHaveSpellInGroupOption))
                        {
                            spell.MustHaveSpellInGroupOption = false;
                        }

                        if (spellXE.Attribute("ChanceRangeFrom") != null && !int.TryParse(spellXE.Attribute("ChanceRangeFrom").Value, out spell.ChanceRangeFrom))
                        {
                            spell.ChanceRangeFrom = 1;
                        }

                        if (spellXE.Attribute("ChanceRangeTo") != null && !int.TryParse(spellXE.Attribute("ChanceRangeTo").Value, out spell.ChanceRangeTo))
                        {
                            spell.ChanceRangeTo = 1;
                        }

                        // Names containing Reduce or Reduction get negative ranges, e.g. 10 to 20
                        // becomes -10 to -20, which SwapMax then orders as -20 to -10.
                        if (spell.SpellName.Contains("Reduce") || spell.SpellName.Contains("Reduction"))
                        {
                            if (spell.ChanceRangeFrom > 0)
                            {
                                spell.ChanceRangeFrom = -spell.ChanceRangeFrom;
                            }
                            if (spell.ChanceRangeTo > 0)
                            {
                                spell.ChanceRangeTo = -spell.ChanceRangeTo;
                            }
                        }

                        if (spellXE.Attribute("OffsetX") != null)
                        {
                            float.TryParse(spellXE.Attribute("OffsetX").Value, out spell.OffsetX);
                        }

                        if (spellXE.Attribute("OffsetY") != null)
                        {
                            float.TryParse(spellXE.Attribute("OffsetY").Value, out spell.OffsetY);
                        }

                        if (spellXE.Attribute("OffsetZ") != null)
                        {
                            float.TryParse(spellXE.Attribute("OffsetZ").Value, out spell.OffsetZ);
                        }

                        SwapMax(ref spell.ChanceRangeFrom, ref spell.ChanceRangeTo);
                        // The roll includes both ends because Next excludes its upper bound; -20
                        // to -10 gives a value in that range and a decimal of -0.20 to -0.10.
                        spell.ActualValueInPercentage = GameBaseUnitScript.S_myRandom.Next(spell.ChanceRangeFrom, spell.ChanceRangeTo + 1);
                        spell.ActualValueInDecimal = spell.ActualValueInPercentage / 100.0f;
                        spell.Description = spellXE.Attribute("Description").Value;
                        creepDoc.SpellList.Add(spell);
                    }
                }

                // One-spell levels take a must-have spell if one exists, else a random
                // group-option spell, else any spell at random. With RandomWithNone the draw
                // starts at -1, which means no spell; three spells give -1, 0, 1 or 2.
                if (creepDoc.SpellNumber <= 1)
                {
                    SpellDocument spellmusthave = creepDoc.SpellList.Where(x => x.MustHaveSpell == true).FirstOrDefault();
                    if (spellmusthave != null)
                    {
                        creepDoc.SelectedSpellIndex = creepDoc.SpellList.IndexOf(spellmusthave);
                    }
                    else
                        if (creepDoc.SpellList.Count(x => x.MustHaveSpellInGroupOption == true) > 0)
                    {
                        //Random based on spell must have in group option
                        List<SpellDocument> spellList = creepDoc.SpellList.Where(x => x.MustHaveSpellInGroupOption == true).ToList();
                        int i = GameBaseUnitScript.S_myRandom.Next(0, spellList.Count);
                        creepDoc.SelectedSpellIndex = creepDoc.SpellList.IndexOf(spellList[i]);
                    }
                    else
                    {
                        if (creepDoc.RandomWithNone)
                        {
                            creepDoc.SelectedSpellIndex = GameBaseUnitScript.S_myRandom.Next(-1, creepDoc.SpellList.Count);
                        }
                        else
                        {
                            creepDoc.SelectedSpellIndex = GameBaseUnitScript.S_myRandom.Next(0, creepDoc.SpellList.Count);
                        }
                    }
                }
                else
                {
                    // Multi-spell levels take must-have spells first, up to SpellNumber, then one
                    // random group-option spell if room remains, then distinct other spells at
                    // random for up to 15 draws; the draw limit can leave fewer than SpellNumber
                    // spells.
                    int numberLoop = 0;
                    foreach (SpellDocument spell in creepDoc.SpellList.Where(x => x.MustHaveSpell == true))
                    {
                        if (spell != null)
                        {
                            if (creepDoc.SelectedSpellIndexList.Count < creepDoc.SpellNumber)
                            {
                                creepDoc.SelectedSpellIndexList.Add(creepDoc.SpellList.IndexOf(spell));
                            }
                        }
                    }

                    if (creepDoc.SelectedSpellIndexList.Count < creepDoc.SpellNumber)
                    {
                        if (creepDoc.SpellList.Count(x => x.MustHaveSpellInGroupOption == true) > 0)
                        {
                            //Random based on spell must have in group option
                            List<SpellDocument> spellList = creepDoc.SpellList.Where(x => x.MustHaveSpellInGroupOption == true).ToList();
                            int i = GameBaseUnitScript.S_myRandom.Next(0, spellList.Count);
                            int spellListIndex = creepDoc.SpellList.IndexOf(spellList[i]);
                            creepDoc.SelectedSpellIndexList.Add(spellListIndex);
                        }
                    }

                    List<SpellDocument> spells = creepDoc.SpellList.Where(x => x.MustHaveSpell == false && x.MustHaveSpellInGroupOption == false).ToList();
                    if (spells != null && spells.Count > 0)
                    {
                        while (numberLoop < 15 && creepDoc.SelectedSpellIndexList.Count < creepDoc.SpellNumber)
                        {
                            int index = GameBaseUnitScript.S_myRandom.Next(0, spells.Count);
                            int spellindex = creepDoc.SpellList.IndexOf(spells[index]);
                            if (!creepDoc.SelectedSpellIndexList.Contains(spellindex) && creepDoc.SelectedSpellIndexList.Count < creepDoc.SpellNumber)
                            {
                                creepDoc.SelectedSpellIndexList.Add(spellindex);
                            }
                            numberLoop++;
                        }
                    }
                }
                _creepSpellForLevelList.Add(creepDoc);
            }
        }

        /// <summary>
        /// Orders the pair so that a is not greater than b.
        /// </summary>
        private void SwapMax(ref int a, ref int b)
        {
            if (a > b)
            {
                int temp = a;
                a = b;
                b = temp;
            }
        }

        /// <summary>
        /// Rolls the spawn prefabs for the upcoming 1-based level and returns their indices in
        /// _spawnUnitsFromResource, repeats allowed. A base count grows with the level through
        /// chance steps and is capped per level band; boss levels override it; indices are then
        /// drawn from a level-dependent slice of the name-sorted prefabs, with substitutions that
        /// limit repeats of the last prefab and of the SpaceShip prefab.
        /// </summary>
        public List<int> GenerateSpawnCreeps()
        {
            // Levels whose spawn count is replaced by the boss rules further down.
            var bossList = new List<int> { 3, 7, 8, 10, 13, 14, 16, 17, 20, 24, 28, 29 }; // very risk levels
            var result = new List<int>();
            // The count is Next(minPacket, maxPacket) with the upper bound excluded; maxPacket is
            // raised to minPacket when it is lower, and Next then returns minPacket, so from level
            // 3 the count is exactly minPacket.
            int minPacket = 0;
            int maxPacket = 1;
            int level = _player._CurrentLevel + 1;
            if (_gameLevelMode != GameLevelMode.Normalx2)
            {
                // Level 1: a 35 % chance of one spawn, otherwise none.
                if (level == 1)
                {
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 35)
                    {
                        minPacket = 1;
                        maxPacket = 2;
                    }
                }
                else if (level == 2)
                {
                    // Level 2: a minimum of 0 to 2 from two chance steps, with the count drawn
                    // from that minimum up to 2.
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 55)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                    {
                        minPacket += 1;
                    }
                    maxPacket = 3;
                }
                else
                {
                    // Level 3 and up start at 1 and add up to three chance steps, giving 1 to 4.
                    minPacket = 1;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 70)
                    {
                        minPacket += 1;
                    }

                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 60)
                    {
                        minPacket += 1;
                    }

                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                    {
                        minPacket += 1;
                    }

                    // Above level 10: +2, up to +4 more by chance, and +2 past level 20; capped at
                    // 5 up to level 12, 6 up to 16, 8 past 20 and 7 at 18 to 20, then a 35 %
                    // chance of one more. E.g. level 15 with 1 + 2 + 2 + 3 = 8 is capped to 6 and
                    // may end at 7.
                    if (level > 10)
                    {
                        minPacket += 2;
                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 65)
                        {
                            minPacket += 1;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                        {
                            minPacket += 1;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 40)
                        {
                            minPacket += 1;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                        {
                            minPacket += 1;
                        }

                        if (level > 20)
                        {
                            minPacket += 2;
                        }

                        if (level <= 12 && minPacket > 5)
                        {
                            minPacket = 5;
                        }
                        else if (level <= 16 && minPacket > 6)
                        {
                            minPacket = 6;
                        }
                        else if (level > 20 && minPacket > 8)
                        {
                            minPacket = 8;
                        }
                        else if (level > 17 && minPacket > 7)
                        {
                            minPacket = 7;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 35)
                        {
                            minPacket += 1;
                        }
                    }
                    else if (level == 5)
                    {
                        // Level 5 adds one and is capped at 3.
                        if (level == 5)
                        {
                            minPacket += 1;
                        }
                        if (minPacket > 3)
                        {
                            minPacket = 3;
                        }
                    }
                }
            }
            else
            {
                // Normalx2 follows the same pattern: level 1 at 30 %, level 2 fixed at 1 to 3,
                // higher chances and larger steps above level 10, and no level-5 rule.
                if (level == 1)
                {
                    minPacket = 0;
                    maxPacket = 1;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                    {
                        minPacket = 1;
                        maxPacket = 2;
                    }
                }
                else if (level == 2)
                {
                    minPacket = 1;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 65)
                    {
                        minPacket += 1;
                    }

                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                    {
                        minPacket += 1;
                    }
                }
                else
                {
                    minPacket = 1;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 70)
                    {
                        minPacket += 1;
                    }

                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 65)
                    {
                        minPacket += 1;
                    }

                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                    {
                        minPacket += 1;
                    }

                    if (level > 10)
                    {
                        minPacket += 2;
                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 65)
                        {
                            minPacket += 1;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                        {
                            minPacket += 2;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 40)
                        {
                            minPacket += 2;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                        {
                            minPacket += 2;
                        }

                        if (level > 20)
                        {
                            minPacket += 2;
                        }

                        if (level <= 12 && minPacket > 5)
                        {
                            minPacket = 5;
                        }
                        else if (level <= 16 && minPacket > 6)
                        {
                            minPacket = 6;
                        }
                        else if (level > 20 && minPacket > 8)
                        {
                            minPacket = 8;
                        }
                        else if (level > 17 && minPacket > 7)
                        {
                            minPacket = 7;
                        }

                        if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 40)
                        {
                            minPacket += 1;
                        }
                    }
                }
            }
            // Boss counts: 2 to 4 at level 3, 3 to 6 at 7 and 8, 6 to 9 at 10 and 14, 7 to 10 at
            // 17, 9 to 12 at 20 and 8 to 13 past 20 (9 to 14 in Normalx2); 13 and 16 keep their
            // base count.
            if (bossList.Contains(level))
            {
                if (level < 7)
                {
                    minPacket = 2;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 70)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 45)
                    {
                        minPacket += 1;
                    }
                }
                else if (level == 7 || level == 8)
                {
                    minPacket = 3;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 60)
                    {
                        minPacket += 1;
                    }

                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                    {
                        minPacket += 1;
                    }

                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 20)
                    {
                        minPacket += 1;
                    }
                }
                if (level == 10)
                {
                    minPacket = 6;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                    {
                        minPacket += 2;
                    }
                }
                else if (level == 14)
                {
                    minPacket = 6;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 65)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                    {
                        minPacket += 2;
                    }
                }
                else if (level == 17)
                {
                    minPacket = 7;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 60)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                    {
                        minPacket += 2;
                    }
                }
                else if (level == 20)
                {
                    minPacket = 9;
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 30)
                    {
                        minPacket += 2;
                    }
                }
                else if (level > 20)
                {
                    minPacket = 8;
                    if (_gameLevelMode == GameLevelMode.Normalx2)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 50)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 40)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 25)
                    {
                        minPacket += 1;
                    }
                    if (GameBaseUnitScript.S_myRandom.Next(1, 101) <= 15)
                    {
                        minPacket += 2;
                    }
                }
                _lowSpawnNumberPreviousCriticalLevel = false;
            }

            if (maxPacket < minPacket)
            {
                maxPacket = minPacket;
            }

            //Random
            if (level <= 5)
            {
                // Levels 1 and 2 draw from the first two prefabs; levels 3 to 5 from the second
                // and third.
                if (level <= 2)
                {
                    var indexList = _spawnUnitsFromResource.Select((x, index) => new { index }).Take(2).ToList();
                    var packetNumber = GameBaseUnitScript.S_myRandom.Next(minPacket, maxPacket);
                    for (int i = 0; i < packetNumber; i++)
                    {
                        var randomIndex = GameBaseUnitScript.S_myRandom.Next(0, indexList.Count);
                        result.Add(indexList[randomIndex].index);
                    }
                }
                else
                {
                    // skip the first element
                    var indexList = _spawnUnitsFromResource.Select((x, index) => new { index }).Skip(1).Take(2).ToList();
                    var packetNumber = GameBaseUnitScript.S_myRandom.Next(minPacket, maxPacket);
                    for (int i = 0; i < packetNumber; i++)
                    {
                        var randomIndex = GameBaseUnitScript.S_myRandom.Next(0, indexList.Count);
                        result.Add(indexList[randomIndex].index);
                    }
                }
            }
            else if (level > 5 && level <= 10)
            {
                // Levels 6 to 10 draw from prefabs 1 to 5; FindIndex returns -1 when a named
                // prefab is not in the list.
                var bloodOrcIndex = _spawnUnitsFromResource.FindIndex(0, x => x.name == ("12.BloodOrc"));
                var FurbolgIndex = _spawnUnitsFromResource.FindIndex(0, x => x.name == ("09.Furbolg"));
                var indexList = _spawnUnitsFromResource.Select((x, index) => new { index }).Skip(1).Take(5).ToList();
                var packetNumber = GameBaseUnitScript.S_myRandom.Next(minPacket, maxPacket);
                // In modes other than Normal and Kid, from level 7 one of the two named prefabs is
                // forced in with even odds and counts toward the total.
                if (_gameLevelMode != GameLevelMode.Normal && _gameLevelMode != GameLevelMode.Kid && level >= 7)
                {
                    if (GameBaseUnitScript.S_myRandom.Next(1, 3) == 1)
                    {
                        result.Add(bloodOrcIndex);
                    }
                    else
                    {
                        result.Add(FurbolgIndex);
                    }
                    packetNumber--;
                }

                for (int i = 0; i < packetNumber; i++)
                {
                    var randomIndex = GameBaseUnitScript.S_myRandom.Next(0, indexList.Count);
                    // In Normal and Kid at level 7, once the first named prefab has been drawn,
                    // every later draw becomes the second one.
                    if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.Kid)
                    {
                        if (result.Contains(bloodOrcIndex) && level == 7)
                        {
                            result.Add(FurbolgIndex);
                            continue;
                        }
                    }
                    result.Add(indexList[randomIndex].index);
                }
            }
            else if (level > 10)
            {
                // Past level 10 the pool is the last four prefabs; demonIndex is the very last
                // one, which is left out of the pool up to level 16.
                var demonIndex = _spawnUnitsFromResource.Select((x, index) => new { index }).Last().index;
                var krakonIndex = _spawnUnitsFromResource.FindIndex(0, x => x.name == ("27.SpaceShip"));
                var indexList = _spawnUnitsFromResource.Select((x, index) => new { index }).Skip(Math.Max(0, _spawnUnitsFromResource.Count - 4)).ToList();
                var packetNumber = GameBaseUnitScript.S_myRandom.Next(minPacket, maxPacket);
                if (level <= 16)
                {
                    indexList = indexList.Take(Math.Max(0, indexList.Count - 1)).ToList();
                }
                // Normal and Kid: from level 17 the last prefab appears at most once; a later draw
                // of it becomes the prefab before it, or two before when the SpaceShip prefab is
                // already in twice. A SpaceShip draw is replaced by the prefab before it at levels
                // 11 and 12, after one at 13 and after two from 14.
                if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.Kid)
                {
                    for (int i = 0; i < packetNumber; i++)
                    {
                        var randomIndex = GameBaseUnitScript.S_myRandom.Next(0, indexList.Count);
                        if (level >= 17)
                        {
                            if (result.Count(x => x == demonIndex) >= 3 && level > 24 && indexList[randomIndex].index == demonIndex)
                            {
                                if (result.Count(x => x == krakonIndex) >= 2)
                                {
                                    result.Add(indexList[randomIndex].index - 2);
                                }
                                else
                                {
                                    result.Add(indexList[randomIndex].index - 1);
                                }
                            }
                            else if (result.Count(x => x == demonIndex) >= 2 && level >= 20 && indexList[randomIndex].index == demonIndex)
                            {
                                if (result.Count(x => x == krakonIndex) >= 2)
                                {
                                    result.Add(indexList[randomIndex].index - 2);
                                }
                                else
                                {
                                    result.Add(indexList[randomIndex].index - 1);
                                }
                            }
                            else if (result.Contains(demonIndex) && indexList[randomIndex].index == demonIndex && level >= 17)
                            {
                                if (result.Count(x => x == krakonIndex) >= 2)
                                {
                                    result.Add(indexList[randomIndex].index - 2);
                                }
                                else
                                {
                                    result.Add(indexList[randomIndex].index - 1);
                                }
                            }
                            else if (result.Count(x => x == krakonIndex) >= 2 && indexList[randomIndex].index == krakonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else
                            {
                                result.Add(indexList[randomIndex].index);
                            }
                        }
                        else if (level <= 12)
                        {
                            if (indexList[randomIndex].index == krakonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else
                            {
                                result.Add(indexList[randomIndex].index);
                            }
                        }
                        else if (level <= 13)
                        {
                            if (result.Count(x => x == krakonIndex) >= 1 && indexList[randomIndex].index == krakonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else
                            {
                                result.Add(indexList[randomIndex].index);
                            }
                        }
                        else
                        {
                            if (result.Count(x => x == krakonIndex) >= 2 && indexList[randomIndex].index == krakonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else
                            {
                                result.Add(indexList[randomIndex].index);
                            }

                        }
                    }
                }
                else
                {
                    // Other modes force the last prefab in at levels 17, 20, 24, 28 and 29,
                    // counting toward the total.
                    if (level == 17 || level == 20 || level == 24 || level == 28 || level == 29)
                    {
                        result.Add(demonIndex);
                        packetNumber -= 1;
                    }
                    // Other modes: from level 17 a draw of the last prefab that is already present
                    // becomes the one before it (or two before when SpaceShip is in twice), and
                    // SpaceShip is limited to one at 11 to 13 and two from 14. A draw that matches
                    // one of the first three rules also passes through the following if chain, so
                    // one pass can add two indices.
                    for (int i = 0; i < packetNumber; i++)
                    {
                        var randomIndex = GameBaseUnitScript.S_myRandom.Next(0, indexList.Count);
                        if (level >= 17)
                        {
                            if (result.Count(x => x == demonIndex) >= 3 && level > 24 && indexList[randomIndex].index == demonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else if (result.Count(x => x == demonIndex) >= 2 && level > 20 && indexList[randomIndex].index == demonIndex)
                            {
                                if (result.Count(x => x == krakonIndex) >= 2)
                                {
                                    result.Add(indexList[randomIndex].index - 2);
                                }
                                else
                                {
                                    result.Add(indexList[randomIndex].index - 1);
                                }
                            }
                            else if (result.Count(x => x == demonIndex) >= 2 && level == 20 && indexList[randomIndex].index == demonIndex)
                            {
                                if (result.Count(x => x == krakonIndex) >= 2)
                                {
                                    result.Add(indexList[randomIndex].index - 2);
                                }
                                else
                                {
                                    result.Add(indexList[randomIndex].index - 1);
                                }
                            }
                            if (result.Count(x => x == demonIndex) >= 1 && level >= 17 && indexList[randomIndex].index == demonIndex)
                            {
                                if (result.Count(x => x == krakonIndex) >= 2)
                                {
                                    result.Add(indexList[randomIndex].index - 2);
                                }
                                else
                                {
                                    result.Add(indexList[randomIndex].index - 1);
                                }
                            }
                            else if (result.Count(x => x == krakonIndex) >= 2 && indexList[randomIndex].index == krakonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else
                            {
                                result.Add(indexList[randomIndex].index);
                            }
                        }
                        else if (level <= 13)
                        {
                            if (result.Count(x => x == krakonIndex) >= 1 && indexList[randomIndex].index == krakonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else
                            {
                                result.Add(indexList[randomIndex].index);
                            }
                        }
                        else
                        {
                            if (result.Count(x => x == krakonIndex) >= 2 && indexList[randomIndex].index == krakonIndex)
                            {
                                result.Add(indexList[randomIndex].index - 1);
                            }
                            else
                            {
                                result.Add(indexList[randomIndex].index);
                            }

                        }
                    }
                }
            }

            // Marks a boss level whose roll produced no more spawns than its minimum.
            if (result.Count <= minPacket && bossList.Contains(level))
            {
                _lowSpawnNumberPreviousCriticalLevel = true;
            }
            return result;
        }

        /// <summary>
        /// Instantiates each rolled spawn beside the other units and names it SpawnCreep plus the
        /// prefab name and index, the prefix the creep lookups use. Damage is scaled by the spawn
        /// factor (HP too in Normal and Kid) and attack time by 1.5; each is placed at random x in
        /// [-4.0, 3.9] and z = 43, since Next with equal bounds returns that bound, and hooked to
        /// ReceiveGold.
        /// </summary>
        private List<GameObject> CreateSpawnCreeps(IList<int> indexSpawnList)
        {
            List<GameObject> spawnList = new List<GameObject>();

            // Logic for spawning cluster of spawn crazy creep
            foreach (int index in indexSpawnList)
            {
                var creepPrefab = (_spawnUnitsFromResource[index]);
                var creepObject = (GameObject)Instantiate(creepPrefab);
                creepObject.transform.parent = transform.parent;
                creepObject.transform.SetAsFirstSibling();
                creepObject.name = ("SpawnCreep" + creepObject.name) + index;
                CreepUnitScript scriptObject = creepObject.GetComponent<CreepUnitScript>();
                if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.Kid)
                {
                    // The casts truncate, e.g. 25 × 0.45 = 11.25 becomes 11.
                    scriptObject._attackDamagePerHitLow = (int)(scriptObject._attackDamagePerHitLow * _adjustSpawnAttackDamageFactor);
                    scriptObject._attackDamagePerHitHigh = (int)(scriptObject._attackDamagePerHitHigh * _adjustSpawnAttackDamageFactor);
                    scriptObject._maxHealth = (int)(scriptObject._maxHealth * _adjustSpawnAttackDamageFactor);
                    scriptObject._currentHealth = scriptObject._maxHealth;
                }
                else
                {
                    scriptObject._attackDamagePerHitLow = (int)(scriptObject._attackDamagePerHitLow * _adjustSpawnAttackDamageFactor);
                    scriptObject._attackDamagePerHitHigh = (int)(scriptObject._attackDamagePerHitHigh * _adjustSpawnAttackDamageFactor);
                    scriptObject._maxHealth = scriptObject._maxHealth;
                    scriptObject._currentHealth = scriptObject._maxHealth;
                }
                scriptObject._attackSpeedPerDamage *= GLOBAL_ATTACKTIME_PER_HIT_FACTOR;
                float spawnX = GameBaseUnitScript.S_myRandom.Next(-40, 40) / 10.0f;
                float spawnZ = GameBaseUnitScript.S_myRandom.Next(430, 430) / 10.0f;
                creepObject.transform.position = new Vector3(spawnX, 0, spawnZ);

                //connect event to detect gold into the overall game
                creepObject.GetComponent<CreepUnitScript>().ReceivedGoldEvent += new CreepUnitScript.ReceivedGoldDelegate(ReceiveGold);
                spawnList.Add(creepObject);
            }
            return spawnList;
        }

        /// <summary>
        /// Copies the child elements of a config element into the unit's public fields of the same
        /// name, matched case-sensitively: bool fields are true only for the text 1, enum fields
        /// receive the parsed integer, and other types go through Convert.ChangeType. Elements
        /// without a matching field are skipped.
        /// </summary>
        public void InitialiseUnitValueFromDataConfig(XElement unitXml, GameBaseUnitScript unitobj)
        {
            foreach (XElement xe in unitXml.Elements())
            {
                foreach (FieldInfo field in (unitobj).GetType().GetFields())
                {
                    if (xe.Name.LocalName == field.Name)
                    {
                        Type type = field.FieldType;
                        if (type == typeof(bool))
                        {
                            bool temp = (xe.Value == "1") ? true : false;
                            field.SetValue(unitobj, temp);
                        }
                        else
                            if (type.BaseType == typeof(Enum))
                        {
                            int temp = Convert.ToInt32(xe.Value);
                            field.SetValue(unitobj, temp);
                        }
                        else
                        {
                            field.SetValue(unitobj, Convert.ChangeType(xe.Value, type));
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the selected unit with its upgrade prefab, found by matching _linkName, when
        /// gold covers the cost. The old object and its spell effects are destroyed, and the new
        /// one takes the same list index and cell, keeps the new-unit flag and gets the HP,
        /// attack-time and NormalMix adjustments of a fresh build. Returns true on success; with
        /// too little gold it disables Upgrade, shows a message and returns false, as it does with
        /// no selection or no upgrade prefab.
        /// </summary>
        public bool UpgradeSelectedUnit()
        {
            if (_selectedIndexForExistedPlayerUnit >= 0)
            {
                GameBaseUnitScript selectedUnitScript = _playerUnits[_selectedIndexForExistedPlayerUnit].GetComponent<GameBaseUnitScript>();
                string selectedUnitPrefabLinkName = selectedUnitScript._linkName;
                GameObject upgradeUnitObject = _upgradePlayerUnitsFromResource.Where(x => x.GetComponent<GameBaseUnitScript>()._linkName == selectedUnitPrefabLinkName).FirstOrDefault();
                if (upgradeUnitObject != null)
                {
                    int newGoldValue = upgradeUnitObject.GetComponent<GameBaseUnitScript>()._goldCost;
                    if (_player._TotalCurrentGoldValue >= newGoldValue)
                    {
                        _player._TotalCurrentGoldValue -= newGoldValue;
                        _player._TotalBuildValueForScorePurpose += newGoldValue;

                        Vector3InInt coordInInt = selectedUnitScript._originTransformPosition;
                        // Kept so a unit built and upgraded in the same build phase still counts
                        // as new.
                        bool isNewCreateUnit = selectedUnitScript._isNewCreateUnit;
                        selectedUnitScript.DestroyExternalSpellParticles(); //destoy all spells
                        Destroy(selectedUnitScript.gameObject);

                        // This is to create an upgrade for current unit
                        GameObject newObject = (GameObject)Instantiate(upgradeUnitObject);
                        newObject.transform.parent = transform.parent;
                        newObject.transform.SetAsFirstSibling();
                        newObject.name += _gameUnitId;
                        _gameUnitId++;
                        GameBaseUnitScript upgradedUnitScript = newObject.GetComponent<GameBaseUnitScript>();
                        upgradedUnitScript._isNewCreateUnit = isNewCreateUnit;
                        int hp = (int)(upgradedUnitScript._maxHealth * _adjustPlayerUnitHPFactor);
                        hp = hp - hp % 5;
                        upgradedUnitScript._attackSpeedPerDamage *= GLOBAL_ATTACKTIME_PER_HIT_FACTOR;
                        upgradedUnitScript._maxHealth = hp;
                        upgradedUnitScript._currentHealth = upgradedUnitScript._maxHealth;
                        if (_gameLevelMode == GameLevelMode.NormalMix)
                        {
                            int indexUnitFromResouce = _playerUnitsFromResource.Select((xxx, index) => new { xxx, index }).Where(x => x.xxx.GetComponent<GameBaseUnitScript>()._prefabName == upgradedUnitScript._prefabName).First().index;
                            upgradedUnitScript._attackType = _attackTypePlayerListInMixMode[indexUnitFromResouce];
                            upgradedUnitScript._armourType = _armourTypePlayerListInMixMode[indexUnitFromResouce];
                        }
                        upgradedUnitScript._originTransformPosition = coordInInt;
                        newObject.transform.position = new Vector3(coordInInt.x, coordInInt.y, coordInInt.z);

                        // Overwriting in place keeps the three parallel lists aligned.
                        _playerUnits[_selectedIndexForExistedPlayerUnit] = newObject;
                        ShowUpgradePlayerUnit(_selectedIndexForExistedPlayerUnit);
                        _hasUpgradePlayerUnitTrackList[_selectedIndexForExistedPlayerUnit] = true;

                        return true;
                    }
                    else
                    {
                        _uiManager._upgradeButton.GetComponent<Button>().interactable = false;
                        _uiManager._upgradeUnitInfoText.text = "Not enough gold to upgrade !!!";
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Coroutine: after the delay refreshes the canvas and activates the given camera.
        /// </summary>
        public IEnumerator SetCameraActiveDelayInGameMode(float delay, Camera cam)
        {
            yield return new WaitForSeconds(delay);
            _uiManager.SetActiveCanvas(_gameStatusMode);
            SetActiveCamera(cam);
        }

        /// <summary>
        /// Enables only the given camera: the previous S_CurrentCamera is disabled when it differs,
        /// and the projection camera is always switched off.
        /// </summary>
        private void SetActiveCamera(Camera selectedCamera)
        {
            if (S_CurrentCamera != selectedCamera)
            {
                if (S_CurrentCamera && S_CurrentCamera.enabled)
                {
                    S_CurrentCamera.enabled = false;
                }
                S_CurrentCamera = selectedCamera;
                S_CurrentCamera.enabled = true;
            }
            if (ProjectionCameraInGaemeLevelAtStart && ProjectionCameraInGaemeLevelAtStart.enabled)
            {
                ProjectionCameraInGaemeLevelAtStart.enabled = false;
            }
        }

        /// <summary>
        /// Creates the level-creep wave from a prefab. On regular levels, every level index except
        /// 9, 19 and 28, TotalCreeps is halved and each creep gets 2× damage, health and bounty (4×
        /// in Normalx2); on those three the full count is kept, doubled in Normalx2, with unscaled
        /// stats. E.g. TotalCreeps 20 gives 10 creeps with twice the prefab's HP. Each creep is
        /// named, placed at random, given the level's configured spells and hooked to ReceiveGold.
        /// </summary>
        public void CreateCreeps(GameObject creepUnitObjectFromResource)
        {
            int creepsLeft = creepUnitObjectFromResource.GetComponent<CreepUnitScript>().TotalCreeps;
            string prefabName = creepUnitObjectFromResource.GetComponent<CreepUnitScript>()._prefabName;
            bool normalLevel = !((_player._CurrentLevel == 9) || (_player._CurrentLevel == 19) || (_player._CurrentLevel == 28));
            if (normalLevel)
            {
                creepsLeft = creepsLeft / 2;
            }
            if (!normalLevel && (_gameLevelMode == GameLevelMode.Normalx2))
            {
                creepsLeft *= 2;
            }
            for (int i = 0; i < creepsLeft; i++)
            {
                //Random each creep position
                float xx = GameBaseUnitScript.S_myRandom.Next(-70, 70) / 10.0f;
                // Random start x in [-7.0, 6.9] and z in [35.0, 41.9].
                float zz = GameBaseUnitScript.S_myRandom.Next(350, 420) / 10.0f;
                GameObject creepObject = (GameObject)Instantiate(creepUnitObjectFromResource);
                creepObject.transform.parent = transform.parent;
                creepObject.transform.SetAsLastSibling();
                // The LevelCreep prefix is how the nearest and farthest creep lookups recognise
                // level creeps.
                creepObject.name = "LevelCreep" + creepObject.name + i;
                CreepUnitScript creepUnitScript = creepObject.GetComponent<CreepUnitScript>();
                creepUnitScript.SetCreepAIData(this);
                int level = 2;
                if (_gameLevelMode == GameLevelMode.Normalx2)
                {
                    level *= 2;
                }
                if (normalLevel)
                {
                    // Damage casts truncate, e.g. 13 × 2 × 0.9 = 23.4 becomes 23; health is not
                    // multiplied by the damage factor.
                    creepUnitScript._attackDamagePerHitLow = (int)(creepUnitScript._attackDamagePerHitLow * level * _adjustCreepAttackDamageFactor);
                    creepUnitScript._attackDamagePerHitHigh = (int)(creepUnitScript._attackDamagePerHitHigh * level * _adjustCreepAttackDamageFactor);
                    creepUnitScript._maxHealth = creepUnitScript._maxHealth * level;
                    creepUnitScript.BountyValue = creepUnitScript.BountyValue * level;
                    // Halves the count stored on the instance as well, matching the wave size.
                    creepUnitScript.TotalCreeps = creepUnitScript.TotalCreeps / 2;
                    if (_player._CurrentLevel > 8)
                    {
                        // Once the level index passes 8, the extra creep attack-time factor is
                        // zeroed for the rest of the game.
                        GLOBAL_ATTACKTIME_PER_HIT_CREEP_EXTRA_FACTOR = 0f;
                    }
                }
                // Attack time × (1.5 + extra), so 1.6 early on and 1.5 later.
                creepUnitScript._attackSpeedPerDamage *= GLOBAL_ATTACKTIME_PER_HIT_FACTOR + GLOBAL_ATTACKTIME_PER_HIT_CREEP_EXTRA_FACTOR;
                if (_gameLevelMode == GameLevelMode.NormalMix)
                {
                    {
                        GameObject unitObjectAtIndex = _creepsUnitsFromResource[_player._CurrentLevel];
                        creepUnitScript._attackType = _attackTypeCreepListInMixMode[_player._CurrentLevel];
                        creepUnitScript._armourType = _armourTypeCreepListInMixMode[_player._CurrentLevel];
                    }
                }

                creepUnitScript.SetStartPosition(new Vector3(xx, 0, zz));
                CreepSpellForLevelDocument spellCreepLevel = _creepSpellForLevelList.Where(x => x.PhysicalLevel == _player._CurrentLevel + 1).FirstOrDefault();
                if (spellCreepLevel != null && spellCreepLevel.SpellList.Count > 0)
                {
                    if (spellCreepLevel.SpellNumber <= 1)
                    {
                        if (spellCreepLevel.SelectedSpellIndex >= 0)
                        {
                            SpellDocument spell = spellCreepLevel.SpellList[spellCreepLevel.SelectedSpellIndex];
                            creepUnitScript.AddSpell(spell.SpellName, spell.Description, spell);
                        }
                    }
                    else
                    {
                        for (int k = 0; k < spellCreepLevel.SelectedSpellIndexList.Count; k++)
                        {
                            int temp = spellCreepLevel.SelectedSpellIndexList[k];
                            SpellDocument spell = spellCreepLevel.SpellList[temp];
                            creepUnitScript.AddSpell(spell.SpellName, spell.Description, spell);
                        }
                    }

                }
                _CreepLevelUnits.Add(creepObject);
                creepUnitScript.ReceivedGoldEvent += new CreepUnitScript.ReceivedGoldDelegate(ReceiveGold);
            }
        }

        /// <summary>
        /// True only when the event system's currently selected object carries a Button, in which
        /// case a click must not also build.
        /// </summary>
        private bool IsUIButtonClicked()
        {
            EventSystem uiEvent = EventSystem.current;
            if (!uiEvent.currentSelectedGameObject) return false;
            if (uiEvent.currentSelectedGameObject.GetComponent<Button>() == null) return false;
            return true;
        }

        /// <summary>
        /// Handles the gold from a creep kill. While any placed unit is alive it counts as a clean
        /// kill and pays in full; otherwise it counts as a leak for the level and overall, and
        /// after a few free leaks the gold is cut by a random factor that gets harsher with more
        /// leaks and higher levels. The amount cut is tallied, and the final gold goes to current
        /// gold, the level and overall totals and the gold labels.
        /// </summary>
        public void ReceiveGold(double calculatedGold)
        {
            if (_playerUnits.Count(x => (!GameBaseUnitScript.IsDead(x))) > 0)
            {
                _player._totalCreepKillWithnoLeak++;
                _player._CreepKillCountForEachLevelWithNoKingHelp++;
            }
            else
            {
                double oldGold = calculatedGold;
                _player._totalCurrentLevelCreepLeak++;
                _player._totalCreepLeaksOverall++;
                // Lenient band: up to 8 leaks at level index 7 or below, or up to 6 otherwise,
                // below index 19 and not at 9. Normal pays in full for the first 2 leaks (1 above
                // index 7) and then keeps 75–79 %, Kid pays in full up to 10 (5), other modes 2
                // (1) and then keep 65–74 %. E.g. Normal, index 3, third leak: 10 gold × 0.75–0.79
                // = 7.5–7.9.
                if (((_player._CurrentLevel <= 7 && _player._totalCurrentLevelCreepLeak <= 8) || _player._totalCurrentLevelCreepLeak <= 6) && (_player._CurrentLevel < 19 && _player._CurrentLevel != 9 && _player._CurrentLevel != 19))
                {
                    if (_gameLevelMode == GameLevelMode.Normal)
                    {
                        if ((_player._CurrentLevel <= 7 && _player._totalCurrentLevelCreepLeak <= 2) || _player._totalCurrentLevelCreepLeak <= 1)
                        {

                        }
                        else
                        {
                            calculatedGold *= GameBaseUnitScript.S_myRandom.Next(75, 80) / 100d;
                        }
                    }

                    else if (_gameLevelMode == GameLevelMode.Kid)
                    {
                        if ((_player._CurrentLevel <= 7 && _player._totalCurrentLevelCreepLeak <= 10) || _player._totalCurrentLevelCreepLeak <= 5)
                        {

                        }
                        else
                        {
                            calculatedGold *= GameBaseUnitScript.S_myRandom.Next(75, 80) / 100d;
                        }
                    }
                    else
                    {
                        if ((_player._CurrentLevel <= 7 && _player._totalCurrentLevelCreepLeak <= 2) || _player._totalCurrentLevelCreepLeak <= 1)
                        {

                        }
                        else
                        {
                            calculatedGold *= GameBaseUnitScript.S_myRandom.Next(65, 75) / 100d;
                        }
                    }
                }
                else if (_player._totalCurrentLevelCreepLeak <= 5 && _player._CurrentLevel < 20)
                {
                    // Outside that band, up to 5 leaks below index 20 keep 60–79 %, up to 6 at
                    // index 20 or more keep 55–64 %, and anything beyond keeps 40–59 %.
                    calculatedGold *= GameBaseUnitScript.S_myRandom.Next(60, 80) / 100d;
                }
                else if (_player._totalCurrentLevelCreepLeak <= 6 && _player._CurrentLevel >= 20)
                {
                    calculatedGold *= GameBaseUnitScript.S_myRandom.Next(55, 65) / 100d;
                }
                else
                {
                    calculatedGold *= GameBaseUnitScript.S_myRandom.Next(40, 60) / 100d;
                }
                // Records how much gold the leak cost.
                _player._totalGoldLostForLeakForScorePurpose += (oldGold - calculatedGold);
            }
            _player._TotalGoldInOverallGameForScorePurpose += calculatedGold;
            _player._GoldInCurrentLevelValue += calculatedGold;
            _player._TotalCurrentGoldValue += calculatedGold;
            UpdateGoldText(Math.Truncate(_player._TotalCurrentGoldValue).ToString());
        }

        /// <summary>
        /// Writes the same text to the build-screen and in-game gold labels.
        /// </summary>
        private void UpdateGoldText(string newvalue)
        {
            _uiManager._goldValueTextInBuild.text = newvalue;
            _uiManager._goldValueTextInGame.text = newvalue;
        }

        /// <summary>
        /// Creep description from a config element in the level-details format, with the
        /// commander-creep slot left empty. Elements are read by name, enums are parsed
        /// case-insensitively, and 1 in _isRange or _isAirUnit means Range or Air.
        /// </summary>
        public string GetCreepUnitTextInfo(XElement unit, string delimiter)
        {
            return string.Format(_creepUnitInfoStr
                , string.Empty + delimiter
                , unit.Element("_name").Value + delimiter
                , unit.Element("TotalCreeps").Value + delimiter
                , unit.Element("BountyValue").Value + delimiter
                , unit.Element("_maxHealth").Value + delimiter
                , unit.Element("_attackDamagePerHitLow").Value + "-" + unit.Element("_attackDamagePerHitHigh").Value + delimiter
                , unit.Element("_attackSpeedPerDamage").Value + delimiter
                , unit.Element("_armour").Value + delimiter
                , ((ArmourType)Enum.Parse(typeof(ArmourType), unit.Element("_armourType").Value, true)) + delimiter
                , ((AttackType)Enum.Parse(typeof(AttackType), unit.Element("_attackType").Value, true)) + delimiter
                , unit.Element("_spellNames").Value + delimiter
                , (unit.Element("_isRange").Value == "1" ? "Range" : "Melee") + delimiter
                , unit.Element("_isAirUnit").Value == "1" ? "Air" : "Ground");
        }

        /// <summary>
        /// Build-unit description from a config element; attack time is shown with two decimals.
        /// </summary>
        public string GetUnitTextInfo(XElement unit, string delimiter)
        {
            return string.Format(_unitInfoStr
                , unit.Element("_name").Value + delimiter
                , unit.Element("_goldCost").Value + delimiter
                , unit.Element("_maxHealth").Value + delimiter
                , unit.Element("_attackDamagePerHitLow").Value + "-" + unit.Element("_attackDamagePerHitHigh").Value + delimiter
                , string.Format("{0:0.00}", Double.Parse(unit.Element("_attackSpeedPerDamage").Value)) + delimiter
                , unit.Element("_armour").Value + delimiter
                , ((ArmourType)Enum.Parse(typeof(ArmourType), unit.Element("_armourType").Value, true)) + delimiter
                , ((AttackType)Enum.Parse(typeof(AttackType), unit.Element("_attackType").Value, true)) + delimiter
                , unit.Element("_spellNames").Value + delimiter
                , (unit.Element("_isRange").Value == "1" ? "Range" : "Melee") + delimiter
                , unit.Element("_isAirUnit").Value == "1" ? "Air" : "Ground"
                );
        }

        /// <summary>
        /// Upgrade description from a config element, with the cost first.
        /// </summary>
        public string GetUpgradeUnitTextInfo(XElement unit, string delimiter)
        {
            return string.Format(_upgradeUnitInfoStr
                , unit.Element("_goldCost").Value + delimiter
                , unit.Element("_name").Value + delimiter
                , unit.Element("_maxHealth").Value + delimiter
                , unit.Element("_attackDamagePerHitLow").Value + "-" + unit.Element("_attackDamagePerHitHigh").Value + delimiter
                , string.Format("{0:0.00}", Double.Parse(unit.Element("_attackSpeedPerDamage").Value)) + delimiter
                , unit.Element("_armour").Value + delimiter
                , ((ArmourType)Enum.Parse(typeof(ArmourType), unit.Element("_armourType").Value, true)) + delimiter
                , ((AttackType)Enum.Parse(typeof(AttackType), unit.Element("_attackType").Value, true)) + delimiter
                , unit.Element("_spellNames").Value + delimiter
                , (unit.Element("_isRange").Value == "1" ? "Range" : "Melee") + delimiter
                , unit.Element("_isAirUnit").Value == "1" ? "Air" : "Ground"
                );
        }

        /// <summary>
        /// Describes the upcoming level's spells: the configured descriptions (with the rolled
        /// percentages in debug mode) joined by commas, then the level-creep prefab's own spell
        /// names after a comma; None when both are empty.
        /// </summary>
        public string GetCurrentCreepLevelSpellName()
        {
            string spellName = string.Empty;
            var spellCreepLevel = _creepSpellForLevelList.Where(x => x.PhysicalLevel == _player._CurrentLevel + 1).FirstOrDefault();
            if (spellCreepLevel != null && spellCreepLevel.SpellList.Count > 0)
            {
                if (spellCreepLevel.SpellNumber <= 1)
                {
                    if (spellCreepLevel.SelectedSpellIndex >= 0)
                    {
                        SpellDocument spell = spellCreepLevel.SpellList[spellCreepLevel.SelectedSpellIndex];

                        spellName = spell.Description;
                        if (_showExtraDebugInfo)
                        {
                            spellName += "(" + spell.ActualValueInPercentage + ")";
                        }
                    }
                }
                else
                {
                    if (spellCreepLevel.SelectedSpellIndexList.Count > 0)
                    {
                        string[] s = spellCreepLevel.SpellList.Select((spell, index) => new { spell, index }).Where(x => spellCreepLevel.SelectedSpellIndexList.Contains(x.index)).Select(x => x.spell.Description + (_showExtraDebugInfo ? "(" + x.spell.ActualValueInPercentage + ")" : string.Empty)).ToArray();
                        // Trims spaces and then commas from both ends of the joined text.
                        spellName = string.Join(",", s).Trim(new char[] { ' ' }).Trim(new char[] { ',' });
                    }
                }
            }

            if (_player._CurrentLevel < _creepsUnitsFromResource.Count && !string.IsNullOrEmpty(_creepsUnitsFromResource[_player._CurrentLevel].GetComponent<GameBaseUnitScript>()._spellNames))
            {
                spellName += "," + _creepsUnitsFromResource[_player._CurrentLevel].GetComponent<GameBaseUnitScript>()._spellNames;
            }
            if (string.IsNullOrEmpty(spellName))
            {
                spellName = "None";
            }

            return spellName;
        }

        /// <summary>
        /// Describes the upcoming level's creeps with the same scaling CreateCreeps applies, so the
        /// numbers match the wave. Regular levels show half the count with 2× (4× in Normalx2) HP,
        /// damage and bounty; level indices 9, 19 and 28 show the full count, doubled in Normalx2,
        /// at base values. The first slot is the number of rolled spawns.
        /// </summary>
        public string GetCreepUnitTextInfo(CreepUnitScript unit, string delimiter)
        {
            var level = 2;
            if (_gameLevelMode == GameLevelMode.Normalx2)
            {
                level = 4;
            }
            // 2x HP, 2x Attack, Half unit, Level bonus only half bonus
            double gameModeFactor = 0.5f;
            bool normalLevel = !((_player._CurrentLevel == 9) || (_player._CurrentLevel == 19) || (_player._CurrentLevel == 28));
            if (normalLevel == false && (_gameLevelMode == GameLevelMode.Normalx2))
            {
                gameModeFactor = 2f;
                level = 1;
            }
            else if (normalLevel == false && (_gameLevelMode != GameLevelMode.Normalx2))
            {
                gameModeFactor = 1f;
                level = 1;
            }
            string spellName = GetCurrentCreepLevelSpellName();

            AttackType attackType = unit._attackType;
            ArmourType armourType = unit._armourType;

            if (_gameLevelMode == GameLevelMode.NormalMix)
            {
                {
                    GameObject unitObjectAtIndex = _creepsUnitsFromResource[_player._CurrentLevel];
                    attackType = _attackTypeCreepListInMixMode[_player._CurrentLevel];
                    armourType = _armourTypeCreepListInMixMode[_player._CurrentLevel];
                }
            }

            // HP is rounded down to a multiple of 5, e.g. 1213 becomes 1210.
            var hp = unit._maxHealth * level * _adjustCreepUniHPFactor;
            hp = hp - hp % 5;
            return string.Format(_creepUnitInfoStr
                , _spawnIndexList.Count() + delimiter
                , unit._name + delimiter
                , (unit.TotalCreeps * gameModeFactor) + delimiter
                , (unit.BountyValue * level) + delimiter
                , (hp) + delimiter
                , ((int)(unit._attackDamagePerHitLow * level * _adjustCreepAttackDamageFactor)) + "-" + ((int)(unit._attackDamagePerHitHigh * level * _adjustCreepAttackDamageFactor)) + delimiter
                , string.Format("{0:#.#}", unit._attackSpeedPerDamage * (GLOBAL_ATTACKTIME_PER_HIT_FACTOR + GLOBAL_ATTACKTIME_PER_HIT_CREEP_EXTRA_FACTOR)) + delimiter
                , unit._armour + delimiter
                , armourType.ToString() + delimiter
                , attackType.ToString() + delimiter
                , spellName + delimiter
                , (unit._isRange ? "Range" : "Melee") + delimiter
                , unit._isAirUnit ? "Air" : "Ground"
                );
        }

        /// <summary>
        /// Describes a player unit. With canUseAdjustFactor it shows HP and attack time as a fresh
        /// build would get them (HP × 1.2 rounded down to a multiple of 5, attack time × 1.5) and
        /// NormalMix types looked up by prefab name; without it, the instance's own values, for
        /// units already scaled at build. Debug mode appends king statistics.
        /// </summary>
        public string GetUnitTextInfo(GameBaseUnitScript unit, string delimiter, bool canUseAdjustFactor = true)
        {
            float hp = unit._maxHealth * _adjustPlayerUnitHPFactor;
            hp = hp - hp % 5;
            AttackType attackType = unit._attackType;
            ArmourType armourType = unit._armourType;
            if (canUseAdjustFactor && _gameLevelMode == GameLevelMode.NormalMix)
            {
                {
                    int indexUnitFromResouce = _playerUnitsFromResource.Select((xxx, index) => new { xxx, index }).Where(x => x.xxx.GetComponent<GameBaseUnitScript>()._prefabName == unit._prefabName).First().index;
                    attackType = _attackTypePlayerListInMixMode[indexUnitFromResouce];
                    armourType = _armourTypePlayerListInMixMode[indexUnitFromResouce];
                }
            }
            return string.Format(_unitInfoStr
                , unit._name + delimiter
                , unit._goldCost + delimiter
                , (canUseAdjustFactor ? hp : unit._maxHealth) + delimiter
                , unit._attackDamagePerHitLow + "-" + unit._attackDamagePerHitHigh + delimiter
                , string.Format("{0:#.#}", canUseAdjustFactor ? unit._attackSpeedPerDamage * GLOBAL_ATTACKTIME_PER_HIT_FACTOR : unit._attackSpeedPerDamage) + delimiter
                , unit._armour + delimiter
                , armourType.ToString() + delimiter
                , attackType.ToString() + delimiter
                , unit._spellNames + delimiter
                , (unit._isRange ? "Range" : "Melee") + delimiter
                , (unit._isAirUnit ? "Air" : "Ground") +
                (_showExtraDebugInfo ? string.Format("\nking health={0}/{1}; damage={2};\nSpell Sto={3}; Li={4}; Im={5}, Fur={6}, Arm={7} heal={8};\n Armour={9}; SpellFacctor={10}; SpawnDmgFactor={11}\nOffsetInterest={12}\nGoldLost={13}",
                    (int)_player.GetKingScript()._currentHealth, _player.GetKingScript()._maxHealth, _player.GetKingScript()._attackDamagePerHitLow, _player.GetKingScript()._stompSpellCount, _player.GetKingScript()._lightningSpellCount, _player.GetKingScript()._immolationSpellCount, _player.GetKingScript()._furySpellCount,
                    _player.GetKingScript()._armourSpellCount, _player.GetKingScript()._healSpellCount, _player.GetKingScript()._armour, _player.GetKingScript()._extraSpellDamageFactor, _adjustSpawnAttackDamageFactor, _player._default_offset_bank_interest, _player._totalGoldLostForLeakForScorePurpose) : string.Empty)
                );
        }

        /// <summary>
        /// Describes an upgrade prefab as the unit would be after upgrading: scaled HP and attack
        /// time, and NormalMix types looked up by link name in the base prefab list.
        /// </summary>
        public string GetUpgradeUnitTextInfo(GameBaseUnitScript unit, string delimiter)
        {
            float hp = unit._maxHealth * _adjustPlayerUnitHPFactor;
            hp = hp - hp % 5;
            AttackType attackType = unit._attackType;
            ArmourType armourType = unit._armourType;
            if (_gameLevelMode == GameLevelMode.NormalMix)
            {
                {
                    int indexUnitFromResouce = _playerUnitsFromResource.Select((xxx, index) => new { xxx, index }).Where(x => x.xxx.GetComponent<GameBaseUnitScript>()._linkName == unit._linkName).First().index;
                    attackType = _attackTypePlayerListInMixMode[indexUnitFromResouce];
                    armourType = _armourTypePlayerListInMixMode[indexUnitFromResouce];
                }
            }
            return string.Format(_upgradeUnitInfoStr
                , unit._goldCost + delimiter
                , unit._name + delimiter
                , hp + delimiter
                , unit._attackDamagePerHitLow + "-" + unit._attackDamagePerHitHigh + delimiter
                , string.Format("{0:#.#}", unit._attackSpeedPerDamage * GLOBAL_ATTACKTIME_PER_HIT_FACTOR) + delimiter
                , unit._armour + delimiter
                , armourType.ToString() + delimiter
                , attackType.ToString() + delimiter
                , unit._spellNames + delimiter
                , (unit._isRange ? "Range" : "Melee") + delimiter
                , unit._isAirUnit ? "Air" : "Ground"
                );
        }
        

        /// <summary>
        /// Shows the default Unity Ads placement when it is ready; no reward is handled here.
        /// </summary>
        public void ShowUnityAd()
        {
            if (Advertisement.IsReady())
            {

                Debug.Log("Show Unity Video Ads!!!!");

                Advertisement.Show();
            }
        }

        /// <summary>
        /// Shows the rewarded or the plain video placement when ready and routes the result to
        /// HandleUnityAdShowResult; _readyToShowUnityAd is set first so the build loop stops
        /// asking. When the placement is not ready nothing is set, and the next frame asks again.
        /// </summary>
        public void ShowRewardedUnityAd(bool isRewardVideo)
        {
            if (isRewardVideo)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    _readyToShowUnityAd = true;
                    var options = new ShowOptions { resultCallback = HandleUnityAdShowResult };
                    Advertisement.Show("rewardedVideo", options);
                }
            }
            else
            {
                if (Advertisement.IsReady("video"))
                {
                    _readyToShowUnityAd = true;
                    var options = new ShowOptions { resultCallback = HandleUnityAdShowResult };
                    Advertisement.Show("video", options);
                }
            }
        }

        /// <summary>
        /// Grants the upcoming level's king bonus with its ad extras: a finished ad uses health
        /// factor 1.3 (2 in Normalx2) and a skipped one 0.8 (1.2 in Normalx2), and both count as
        /// watched. A failed ad only logs, so the ad-free bonus is granted at level start instead.
        /// </summary>
        private void HandleUnityAdShowResult(ShowResult result)
        {
            double ratio = 1;
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    _displayCompleteAdsCount++;
                    _hasVideoAdsShowComplete = true;
                    ratio = 1.3;
                    if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.NormalMix)
                    {
                        ratio = 1.3;
                    }
                    else if (_gameLevelMode == GameLevelMode.Normalx2)
                    {
                        ratio = 2d;
                    }
                    UpgradeKingLevel(ratio, true);
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    _displayCompleteAdsCount++;
                    _hasVideoAdsShowComplete = true;
                    ratio = 0.8f;
                    if (_gameLevelMode == GameLevelMode.Normal || _gameLevelMode == GameLevelMode.NormalMix)
                    {
                        ratio = 0.8f;
                    }
                    else if (_gameLevelMode == GameLevelMode.Normalx2)
                    {
                        ratio = 1.2;
                    }
                    UpgradeKingLevel(ratio, true);
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        }


        private void SetReadyShowAdMobBannerValue(Boolean value)
        {
        }

        /// <summary>
        /// Replaces any existing banner with a new bottom-right AdMob banner, hooks its close and
        /// load-failure handlers and starts loading; the banner is hidden at once unless
        /// S_restartGame is set.
        /// </summary>
        private void RequestBanner()
        {
            string strAdUnit = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

            Debug.Log("Ads Mob:: RequestBanner is called :");
            if (_bannerView != null)
                _bannerView.Destroy();
            _bannerView = new BannerView(strAdUnit, AdSize.Banner, AdPosition.BottomRight);

            _bannerView.AdClosed += HandleAdClosed;
            _bannerView.AdFailedToLoad += HandleAdFailedToLoadBanner;

            AdRequest request = new AdRequest.Builder().Build();
            _bannerView.LoadAd(request);

            if (!S_restartGame)
            {
                _bannerView.Hide();
            }
        }

        /// <summary>
        /// Creates and loads an interstitial with closed, loaded, failed and opened handlers; a
        /// load failure requests a new one.
        /// </summary>
        private void RequestInterstitial()
        {
            string strAdUnit = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

            print("Ads Unity:: RequestInterstitial is called :");
            _interstitial = new InterstitialAd(strAdUnit);

            _interstitial.AdClosed += HandleAdClosed;
            _interstitial.AdLoaded += HandleAdLoaded;
            _interstitial.AdFailedToLoad += HandleAdFailedToLoad;
            _interstitial.AdOpened += HandleAdOpenedBanner;

            AdRequest request = new AdRequest.Builder().Build();
            _interstitial.LoadAd(request);
        }

        /// <summary>
        /// Drops the failed banner so the next build phase requests another.
        /// </summary>
        public void HandleAdFailedToLoadBanner(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Ads Mob:: Banner Failed to load: " + args.Message);
            _bannerView.Destroy();
            _bannerView = null;
        }

        public void HandleAdLoadedBanner(object sender, EventArgs args)
        {
            Debug.Log("Ads Unity::Banner is loaded: ");
        }

        public void HandleAdOpenedBanner(object sender, EventArgs args)
        {
            Debug.Log("Ads Mob::Banner is opened: ");
        }

        public void HandleAdLoaded(object sender, EventArgs args)
        {
            Debug.Log("Ads Unity::Interstitial is loaded: ");
        }

        public void HandleAdOpened(object sender, EventArgs args)
        {
            Debug.Log("Ads Mob::Interstitial is opend: ");
        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Ads Mob:: Interstitial Failed to load: " + args.Message);
            RequestInterstitial();

        }

        /// <summary>
        /// A closed banner is replaced by a newly requested one; other senders only log.
        /// </summary>
        public void HandleAdClosed(object sender, EventArgs args)
        {
            Debug.Log("Ads Mob:: HandleAdClosed is triggered :");
            if (sender == _bannerView)
            {
                RequestBanner();
            }
        }

    }
}
