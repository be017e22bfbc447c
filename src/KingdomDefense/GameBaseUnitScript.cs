/*
 * Base MonoBehaviour for every combat unit, on both sides. Each frame `Update` takes one of two
 * branches. For a dead unit it runs the death sequence. For a live unit it expires status
 * modifiers, regenerates mana, applies damage over time, then either attacks (while
 * `_attackingEnemyList` holds a live enemy) or chases the nearest enemy through
 * `MoveToCloseEnemyObject`. Sensor trigger callbacks fill the target lists that drive this loop,
 * and hits land later through coroutines. Damage is scaled by an attack-type/armour-type table and
 * an armour-point curve. Call order matters: `Awake` finds the `GameManager` and `Start` caches
 * components, both before `Initialise` reuses a unit that `DeadDelay` deactivated.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
namespace KingdomDefense
{
    /// <summary>
    /// This is the class base on all game unit for both enemy and player. For implemnation of special monster
    /// please use this class as base.
    /// </summary>
    public abstract class GameBaseUnitScript : MonoBehaviour
    {
        #region Data Member
        public const float ATTACK_SPELL_TIME_DELAY = 0.5f;
        public const float ATTACK_DAMAGE_TIME_DELAY = 0.5f;
        /// <summary>
        /// Found in `Awake` on the object tagged "Floor". Its `_playerUnits` and `_CreepLevelUnits`
        /// lists are searched when a second target is calculated.
        /// </summary>
        public GameManager _gameManager;
        /// <summary>
        /// One generator shared by all units. It is seeded once in the static constructor and used
        /// for move-timer setup, the target-selection coin flip and damage rolls.
        /// </summary>
        public static readonly System.Random S_myRandom;

        #region data for mob derive class attribute
        protected IList<GameObject> _attackingEnemyDebug = new List<GameObject>();
        /// <summary>
        /// Gate for refreshing `_closestEnemyMoveDetect`. It is cleared when a chase target is
        /// picked and set back by `SetIsTimeToCheckEnemyMove` after a 1 or 10 second delay.
        /// </summary>
        protected bool _allowTimeToCheckCloseEnemyMove = true;
        /// <summary>
        /// The enemy currently being chased, and the value `MoveToCloseEnemyObject()` returns.
        /// </summary>
        protected GameObject _closestEnemyMoveDetect;
        /// <summary>
        /// Tag compared against every sensor collider and passed to `FindGameObjectsWithTag`. The
        /// value "Player" makes the second-target search use the player unit list instead of the
        /// creep list.
        /// </summary>
        public string _enemyTag = "Creep";
        public string _prefabName = string.Empty;
        public string _linkName = string.Empty;
        public string _nickName = string.Empty;
        public string _name = string.Empty;
        public string _description = string.Empty;
        public float _attackSensorRadius = 0.5f;
        public float _enemySensorRadius = 4.0f;
        /// <summary>
        /// Base speed. `Start` replaces a non-positive value with 2.5, and `GetOverallMoveSpeed`
        /// scales it by the move modifiers.
        /// </summary>
        public float _moveSpeed = 2.0f;
        /// <summary>
        /// Base seconds between hits, which is the input to `GetOverAllAttackSpeedInSecondPerHit`.
        /// </summary>
        public float _attackSpeedPerDamage = 2.0f;
        public int _maxHealth = 100;
        /// <summary>
        /// Reset to `_maxHealth` in `Start` and `Initialise`. `IsDead` treats zero or less as dead.
        /// </summary>
        public float _currentHealth = 100;
        /// <summary>
        /// Low and high form an inclusive range, which is why `GetAttackDamage` passes high + 1 to
        /// `Random.Next`.
        /// </summary>
        public int _attackDamagePerHitLow = 10;
        public int _attackDamagePerHitHigh = 10;
        public AttackType _attackType = AttackType.Normal;
        public ArmourType _armourType = ArmourType.UnArmour;
        /// <summary>
        /// Added to `_armourExtra` and `_armourReduction` in `GetOverallDamageReductionFromArmour`.
        /// </summary>
        public int _armour = 3;
        public float _currentMana = 18;
        /// <summary>
        /// `int.MaxValue` works as a marker here: `Start` then neither scales nor refills mana, and
        /// `Initialise` neither refills mana nor moves the unit back to its origin.
        /// </summary>
        public int _maxMana = 18;
        /// <summary>
        /// Grows by `Time.deltaTime` on every frame the unit is alive and not disabled.
        /// </summary>
        public float _userAllowTimeTonControlCount = 10.0f;
        /// <summary>
        /// `Next(1, 21)` yields 1 to 20, so this starts between 0.1 and 2.0 in steps of 0.1.
        /// </summary>
        protected float _moveTimerCount = S_myRandom.Next(1, 21) / 10.0f;
        public int _goldCost = 150;
        public float _aiSphereMoveSensorRadius = 1.5f;
        public float _aiCubeMoveSensorRadius = 2.0f;
        public float _navMeshAgentRadius = 0.5f;
        public float _navObstacleRadius = 0.5f;
        public float _colliderRadius = 0.5f;
        public List<string> _spellNameList = new List<string>();
        /// <summary>
        /// Seconds since the last hit. `Attack` lands a hit only when this reaches the
        /// seconds-per-hit value, then resets it to 0.
        /// </summary>
        public float _attackDeltaTime;
        /// <summary>
        /// While true, `Update` stops advancing `_attackDeltaTime`, so no new hit becomes ready.
        /// </summary>
        public bool _userControlThisUnit = false;
        public float _moveStopDeltaTime;
        public bool _upgraded;
        public bool _isAirUnit;
        /// <summary>
        /// Range units may re-pick their attack target once, 3 seconds into a fight. They also get
        /// a larger straight-walk threshold when chasing (80 instead of 60 squared units).
        /// </summary>
        public bool _isRange;
        /// <summary>
        /// With `ShowAttack`, every landed hit calls `debugGameStatus`.
        /// </summary>
        protected DebugMode _debug = DebugMode.None;
        /// <summary>
        /// Cycles 1, 2, 3 to choose which legacy attack clip plays next.
        /// </summary>
        protected int _attackCountForKing_Bug = 1;
        /// <summary>
        /// State names of the legacy `Animation`, in the order the component enumerates them.
        /// `GetClipNameByIndex` indexes into this list with `LegacyAnimationState` values.
        /// </summary>
        protected List<string> _legacyAnimationNamesBug = new List<string>();
        public Vector3 _userClickPosition = Vector3.zero;
        /// <summary>
        /// Enemies and allies inside the AOE sensors, kept by the `OnAOESpell*` callbacks.
        /// </summary>
        public List<GameObject> _aoespelltargetEnemyList = new List<GameObject>();
        public List<GameObject> _aoeSpelltargetAllyList = new List<GameObject>();
        /// <summary>
        /// True while the unit is unengaged. The enemy sensor reacts only in this state and clears
        /// it. `OnEndAttackEvent` chases only when it is false, and `MoveToCloseEnemyObject()` sets
        /// it back to true once no live enemy is found.
        /// </summary>
        public bool _defaultStatePosition = true;
        /// <summary>
        /// Enemies currently inside the attack sensor. `Update` runs the attack branch while at
        /// least one of them is alive.
        /// </summary>
        public List<GameObject> _attackingEnemyList = new List<GameObject>();
        /// <summary>
        /// Same-tag units inside the AI move sensor.
        /// </summary>
        protected List<GameObject> _sourroundGameObjectWhenBlocked = new List<GameObject>();
        /// <summary>
        /// Rotation axis for `RotateAround` while circling a blocked target. Up and down give
        /// opposite directions in the horizontal plane.
        /// </summary>
        protected Vector3 _moveInCircleDirection = Vector3.up;
        /// <summary>
        /// Circling timer. It counts down while the unit stands still. A negative value starts
        /// circling, which ends at -2.5 the first time and -2.0 afterwards. `Attack` resets it to
        /// 4.
        /// </summary>
        protected float _moveInCircleTimeCount = 2.0f;
        /// <summary>
        /// Chooses which end threshold applies: the first circle uses -2.5, later ones use -2.0.
        /// </summary>
        protected bool _allowFirstTimeCircleMoreTime = true;
        public AudioClip _dieClip;
        public List<GameObject> _enemyObjectSensorList = new List<GameObject>();
        public float _spellResistance = 1.0f;
        public bool _isNewCreateUnit = true;
        public bool _isNewUpgradeUnit = true;
        /// <summary>
        /// Spell particles that follow this unit's x and z every frame and are destroyed when the
        /// unit dies.
        /// </summary>
        public List<GameObject> _listCastedSpellParticleTrack = new List<GameObject>();
        //To make dev team easier on the asset than keep track in the master list on the game design doc on what unit animate base on clip
        //animation or by mecanim, it automation to detect the animator is on and the target animator has correct name, then it will determine use mecanim
        //otherwise use legacy method for animation control.
        protected Animator _animator;
        /// <summary>
        /// Used only when `Start` finds no enabled `Animator` on the last child.
        /// </summary>
        protected Animation _animationLegacy;
        /// <summary>
        /// Set once the legacy death clip has started. From then on it stops `OnDeadEvent` from
        /// running again and stops `Update` from replaying idle.
        /// </summary>
        protected bool _isAlreadyDead_FixBug = false;

        /// <summary>
        /// `SetEnableNav` toggles the agent and the obstacle. When it enables the agent, it first
        /// switches the obstacle off.
        /// </summary>
        protected NavMeshAgent _nav;
        protected NavMeshObstacle _navObs;
        protected AudioSource _audioSrc;
        /// <summary>
        /// Current attack target. A hit lands only while this is alive and still in
        /// `_attackingEnemyList`.
        /// </summary>
        public GameObject _closestAttackingEnemy = null;
        /// <summary>
        /// Both are found by the tag search in `Start`. `UpdateHealthBar` resizes and recolours the
        /// indicator.
        /// </summary>
        protected GameObject _healtIndicatorObject = null;
        protected GameObject _healtBarHolderObject = null;
        //Use for passive/active/combined spell structure
        public float _moveSpeedExtra = 0;
        public float _moveSpeedCountDown = 0;
        public float _attackDamagExtra = 0;
        public float _attackDamageCountDown = 0;
        public float _attackDamageReduction = 0;
        public float _attackDamageReductionCountDown = 0;
        public float _armourExtra = 0;
        public float _armourCountDown = 0;
        /// <summary>
        /// While positive, `Update` stops movement, animation and gun fire, then returns before any
        /// other logic.
        /// </summary>
        public float _disabledCountDown = 0;
        public float _manaRegnerationCoundDown = 0;
        public float _lifeSteal = 0;
        public float _lifeStealCountDown = 0;
        public float _armourReduction = 0;
        public float _armourReductionCountDown = 0;
        public float _moveSpeedReduction = 0;
        public float _moveSpeedReductionCountDown = 0;
        public float _attackSpeedReduction = 0;
        public float _attackSpeedReductionCountDown = 0;
        public float _attackSpeedExtra = 0;
        public float _attackSpeedCountDown = 0;
        /// <summary>
        /// Damage over time: damage per tick, ticks remaining, and a one-second accumulator.
        /// </summary>
        public float _spelledDamagePerSecond = 0;
        public float _spelledDamagePerSecondNumberOfTimes = 0;
        public float _spelledDamagePerSecondIntervalCountDown = 0;
        /// <summary>
        /// Fraction of each landed hit's damage that is dealt back to this unit.
        /// </summary>
        public float _spelledReturnDamagPerAttack = 0;
        public float _spelledReturnDamagePerAttackCountDown = 0;
        public bool _isImmunity = false;
        /// <summary>
        /// Seconds spent stuck at least 3 units from the chase target. At 20 the unit stops using
        /// the agent and walks straight at the target. Any attacking frame resets it.
        /// </summary>
        protected float _freezeTime = 0.0f;
        /// <summary>
        /// Target position recorded when a target is chosen. Half of the target re-picks measure
        /// distance from here.
        /// </summary>
        protected Vector3 _previousAttackPosition = Vector3.zero;
        public bool _isAttacking = false;
        /// <summary>
        /// Position at the end of the previous chase step. A squared movement below 0.0001 (0.01
        /// units) counts as standing still.
        /// </summary>
        protected Vector3 _previousPosition = Vector3.zero;
        /// <summary>
        /// When true, `Attack` deals no direct damage and only calls `Attack` on every ability.
        /// </summary>
        public bool _overrideAttackDamageBySpell = false;
        /// <summary>
        /// Full-health scale of the indicator (1.2 on each axis), the reference for width scaling.
        /// </summary>
        protected Vector3 _oringalHealthSizeVector;
        /// <summary>
        /// Set when the unit passes x = ±9.8 while circling, and consumed on the same step to flip
        /// the circling axis.
        /// </summary>
        protected bool _reverseMoveAroundDirection = false;
        /// <summary>
        /// While false, the second target found earlier is kept rather than recalculated on each
        /// chase step.
        /// </summary>
        private bool _allowCalcalateAIEnemyBuildStrategy = true;
        /// <summary>
        /// Static, so all units share one list. `Initialise` replaces it with a new list.
        /// </summary>
        protected static List<GameObject> _aiTargetedEnemyList = new List<GameObject>();
        /// <summary>
        /// Alternative enemy chosen when the nearest one is already crowded by attackers. It is
        /// cleared 10 seconds after it is locked in.
        /// </summary>
        private GameObject _secondEnemyTarget = null;
        //This for unit using 1st Option to give NavMeshAgent rule to move
        protected float MOVE_TIME_NAVAGENT_1stOption = 4.0f;
        protected float _noAttackWithEnemySensorTimeNavAgenCountDown_1stOption;
        /// <summary>
        /// Negative end points for the circling timer: first circle, then later circles. Setting
        /// the first one to 0 turns circling off.
        /// </summary>
        protected double DefaultMoveAroundWhenBlock1stAttack = -2.5;
        protected double DefaultMoveAroundWhenBlockSubSequenAttack = -2.0;
        /// <summary>
        /// Lets a range unit re-pick its nearest target only once.
        /// `CheckReselectedClosestAttackEnemyForRangeDelay` clears it.
        /// </summary>
        protected bool _allowReselectedClosestAttackEnemyForRange = true;
        //If create a unit where it default location overlap with the preceeding unit then this will give NandMeshAgent rule to move or not
        public Vector3InInt _originTransformPosition;
        /// <summary>
        /// When true, both the agent and the obstacle are kept off and the unit moves by
        /// `Vector3.MoveTowards`. `Start` saves the initial value and `Initialise` restores it.
        /// </summary>
        public bool _overrideNavAgentNavigation = false;
        public bool _originalOverrideNavAgentNavigation = false;
        private bool _switchIndForDebug = false;
        private bool _allowToSetSecondTargetToNull = true;
        /// <summary>
        /// Created in `Awake` only if spells are listed, otherwise created lazily by `AddSpell`.
        /// </summary>
        public SpellManager _spellManager;
        /// <summary>
        /// Spell descriptions joined with commas by `AddSpell`.
        /// </summary>
        public string _spellNames = string.Empty;
        /// <summary>
        /// While true, mana does not regenerate.
        /// </summary>
        protected bool _isReadyToMoveAndFightByUserControl = false;
        #endregion data for mob derive class attribute

        #region data for none mob derive class attribute
        /// <summary>
        /// Position sampled every 4 seconds of chasing. If the unit moved less than 1 unit in that
        /// time (squared distance below 1), circling is forced.
        /// </summary>
        private Vector3 _oldPositionIn4Seconcds;
        #endregion data for none mob derive class attribute
        #endregion Data Member

        #region Public/Protected Method
        /// <summary>
        /// Seeding from a fresh GUID hash gives a different sequence on each run.
        /// </summary>
        static GameBaseUnitScript()
        {
            S_myRandom = new System.Random(Guid.NewGuid().GetHashCode());
        }
        /// <summary>
        /// Requires an object tagged "Floor" that carries a `GameManager`.
        /// </summary>
        protected virtual void Awake()
        {
            _gameManager = GameObject.FindGameObjectWithTag("Floor").GetComponent<GameManager>();
            if (_spellNameList != null && _spellNameList.Count > 0)
            {
                _spellManager = gameObject.AddComponent<SpellManager>();
            }
        }
        /// <summary>
        /// Caches components and sets starting values. `Initialise` depends on `_nav` and the
        /// health bar objects found here.
        /// </summary>
        protected virtual void Start()
        {
            _noAttackWithEnemySensorTimeNavAgenCountDown_1stOption = MOVE_TIME_NAVAGENT_1stOption;
            _originalOverrideNavAgentNavigation = _overrideNavAgentNavigation;
            _currentHealth = _maxHealth;
            // Scales max mana by 1.5, for example 18 becomes 27. The named prefab and the
            // `int.MaxValue` marker are left unscaled.
            if(_prefabName != "Hover9KBattleShip" && _maxMana < int.MaxValue)
                _maxMana = (int)(_maxMana * 1.5f);
            if (_maxMana != int.MaxValue)
                _currentMana = _maxMana;
            AudioSource[] audioSrcs = this.GetComponents<AudioSource>();
            // The last child is the avatar. An enabled `Animator` there selects Mecanim control,
            // otherwise the legacy `Animation` on the same child is used.
            _animator = transform.GetChild(transform.childCount - 1).GetComponent<Animator>();
            if (_animator == null || _animator.enabled == false)
            {
                //use legacy method
                _animator = null;
                _animationLegacy = transform.GetChild(transform.childCount - 1).GetComponent<Animation>();
                // `Animation` enumerates its `AnimationState`s, so names are stored in that order
                // for lookup by index.
                _legacyAnimationNamesBug.AddRange(new List<AnimationState>(_animationLegacy.Cast<AnimationState>()).Select(x => x.name));
            }
            else
            {
                // Root motion is off so only the agent or this script moves the transform.
                _animator.applyRootMotion = false;

            }
            _nav = GetComponent<NavMeshAgent>();
            if (_moveSpeed <= 0)
                _moveSpeed = 2.5f;
            _nav.speed = _moveSpeed;

            // The first `AudioSource` plays on each hit and is stopped on death.
            if (audioSrcs != null && audioSrcs.Length > 0)
                _audioSrc = audioSrcs[0];

            _navObs = GetComponent<NavMeshObstacle>();

            // At the first transform tagged "HealthBar", this finds the first transform tagged
            // "Health" anywhere in the hierarchy. It keeps that transform and its parent, sets the
            // scale to 1.2 and saves it as full size. The loop ends at that first "HealthBar"
            // whether or not an indicator was found.
            Transform[] childTransform = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform childTr in childTransform)
            {
                if (childTr != null && childTr.gameObject != null && childTr.gameObject.tag == "HealthBar")
                {
                    bool healthIndicatorFlag = false;
                    foreach (Transform healthChildTr in childTransform)
                    {
                        if (healthChildTr != null && healthChildTr.gameObject != null && healthChildTr.gameObject.tag == "Health")
                        {
                            _healtIndicatorObject = healthChildTr.gameObject;
                            _healtBarHolderObject = healthChildTr.gameObject.transform.parent.gameObject;
                            _healtIndicatorObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                            _oringalHealthSizeVector = _healtIndicatorObject.transform.localScale;
                            healthIndicatorFlag = true;
                            break;
                        }
                    }
                    if (healthIndicatorFlag)
                        break;
                    break;
                }
            }
        }
        /// <summary>
        /// Frame driver: the death branch, or the live sequence of modifier expiry, disable check,
        /// mana, damage over time, then attack or chase. Derived classes that override it must call
        /// the base to keep this loop.
        /// </summary>
        protected virtual void Update()
        {
            // Legacy units fall back to idle whenever no clip is playing, they are not attacking
            // and the death clip has not started.
            if (_animationLegacy && !this._isAttacking && !_animationLegacy.isPlaying && _isAlreadyDead_FixBug == false)
            {
                _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_IDLE));
            }
            // Tracked particles copy this unit's x and z but keep their own height.
            if (_listCastedSpellParticleTrack.Count > 0)
            {
                if (_listCastedSpellParticleTrack.Any(x => x != null))
                {
                    foreach (GameObject eachSpellParticle in _listCastedSpellParticleTrack)
                    {
                        if (eachSpellParticle != null)
                            eachSpellParticle.transform.position = new Vector3(transform.position.x, eachSpellParticle.transform.position.y, transform.position.z);
                    }
                }
            }
            // Runs on every frame the object stays active after death. `OnDeadEvent` has its own
            // repeat guards.
            if (IsDead(gameObject))
            {
                if (_listCastedSpellParticleTrack.Count > 0)
                {
                    if (_listCastedSpellParticleTrack.Any(x => x != null))
                    {
                        foreach (GameObject eachSpellParticle in _listCastedSpellParticleTrack)
                        {
                            if (eachSpellParticle != null)
                                Destroy(eachSpellParticle);
                        }
                    }
                }
                _isAttacking = false;
                if (_animator)
                {
                    _animator.SetBool("IsAttack", false);
                }
                OnDeadEvent();
            }
            else
            {
                // Gives each ability its per-frame hook before modifiers are expired.
                if (_spellManager)
                    foreach (var bAbility in _spellManager._spells)
                        bAbility.OnUpdateIntervalStage();
                // Expires modifiers before anything reads them this frame.
                this.CheckInheritanceAbilityCoolDown();
                _userAllowTimeTonControlCount += Time.deltaTime;
                if (_disabledCountDown > 0)
                {
                    // A disabled unit turns the agent off, stops animation and gun fire, and
                    // returns. Mana, the attack timer and damage over time all pause until the
                    // countdown reaches zero.
                    SetEnableNav(false, false);
                    if (_animator)
                        _animator.SetBool("IsAttack", false);
                    else
                        _animationLegacy.Stop();
                    foreach (string spellName in _spellNameList)
                    {
                        if (spellName == "GunFire")
                            BroadcastMessage("StopGunFire");
                        else if (spellName == "GunFire1")
                            BroadcastMessage("StopGunFire1");
                    }
                    return;
                }
                if (!_isReadyToMoveAndFightByUserControl)
                {
                    // Regenerates one mana per second until the maximum is reached.
                    if (_currentMana < _maxMana)
                        _currentMana += Time.deltaTime;
                }
                //(1) this guard to moveunit only when the selected unit by user did not do asction attack
                if (!_userControlThisUnit)
                {
                    this._attackDeltaTime += Time.deltaTime;
                }
                // One tick per full second, run through `TakeEnemyHealthDamage` on itself so
                // armour type and armour apply. For example, 3 ticks of 10 magic damage land over
                // 3 seconds.
                if (_spelledDamagePerSecondNumberOfTimes > 0)
                {
                    _spelledDamagePerSecondIntervalCountDown += Time.deltaTime;
                    if (_spelledDamagePerSecondIntervalCountDown >= 1)//every second
                    {
                        _spelledDamagePerSecondIntervalCountDown = 0;
                        this._spelledDamagePerSecondNumberOfTimes--;
                        TakeEnemyHealthDamage(gameObject, this._spelledDamagePerSecond, AttackType.Magic);
                    }
                }
                // Attacks while any enemy in attack range is alive, and resets the stuck timer.
                if (_attackingEnemyList.Count > 0 && _attackingEnemyList.Where(x => !IsDead(x)).FirstOrDefault() != null)
                {
                    this.OnAttackingEvent();
                    this._freezeTime = 0.0f;
                }
                else
                {
                    // On the first frame without a live enemy in range, abilities are told the
                    // attack phase has ended.
                    if (_isAttacking)
                    {
                        _isAttacking = false;
                        if (_spellManager)
                            foreach (var bAbility in _spellManager._spells)
                            {
                                if (bAbility is BaseAbility)
                                    bAbility.EndAttackIntervalStage();
                            }
                    }
                    // Hook for derived classes, then `OnEndAttackEvent` chases if the unit has
                    // been engaged.
                    this.OnUpdateEvent();
                    // Once the locked second target is dead, the strategy calculation and its
                    // expiry timer are re-armed.
                    if (IsDead(_secondEnemyTarget))
                    {
                        if (!_allowCalcalateAIEnemyBuildStrategy || _allowToSetSecondTargetToNull == false)
                        {
                            _allowCalcalateAIEnemyBuildStrategy = true;
                            _allowToSetSecondTargetToNull = true;
                        }
                    }
                    this.OnEndAttackEvent();
                    // Outside combat, Animator speed follows move speed: a unit at speed 2
                    // animates at 1.0, and at speed 3 at 1.5.
                    if (_animator)
                    {
                        float clipLength = 0;
                        AnimatorClipInfo[] animatorClipInfo = _animator.GetCurrentAnimatorClipInfo(0);
                        if (animatorClipInfo != null && animatorClipInfo.Length > 0)
                            clipLength = _animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                        if (clipLength > 0)
                            _animator.speed = GetOverallMoveSpeed() / 2.0f;
                    }
                }
            }
        }
        protected virtual void LateUpdate()
        {
        }
        protected virtual void OnUpdateEvent()
        {
        }
        /// <summary>
        /// Death sequence. The Animator path returns early once "IsDead" is set, and the legacy
        /// path is guarded by `_isAlreadyDead_FixBug`. After stopping sounds and nav, the collider
        /// is disabled so the sensors drop the unit. `DeadDelay` then deactivates it for reuse
        /// through `Initialise`.
        /// </summary>
        protected virtual void OnDeadEvent()
        {
            if (_isAlreadyDead_FixBug)
                return;
            if (_animator)
            {
                _animator.SetBool("IsIdle", false);
                _animator.SetBool("IsAttack", false);
                if (_animator.GetBool("IsDead"))
                    return;
                foreach (string spellName in _spellNameList)
                {
                    if (spellName == "GunFire")
                        BroadcastMessage("StopGunFire");
                    else if (spellName == "GunFire1")
                        BroadcastMessage("StopGunFire1");
                }
                // Sets both the bool and the trigger, so the next frame's check above returns
                // early.
                _animator.SetBool("IsDead", true);
                _animator.SetTrigger("Dead");

            }
            else if (_animationLegacy)
            {
                _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_DIE));
                _isAlreadyDead_FixBug = true;
            }
            // Lets each ability react to the death.
            if (_spellManager)
                foreach (var bAbility in _spellManager._spells)
                {
                    if (bAbility is BaseAbility)
                        bAbility.UnitDead();
                }
            if (_audioSrc)
                _audioSrc.Stop();
            // Plays the death clip at the unit's position through `GameManager.PlayClipAt`. This
            // also adjusts `_audioSrc`, so it expects an `AudioSource`.
            if (_dieClip)
            {
                _audioSrc.volume = 0.35f;
                _audioSrc.priority = 0;
                GameManager.PlayClipAt(_dieClip, transform.position, 0.5f, 128);
            }
            SetEnableNav(false, false);
            // A kinematic body is no longer moved by physics while the death animation plays.
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            if (gameObject.GetComponent<CapsuleCollider>())
                gameObject.GetComponent<CapsuleCollider>().enabled = false;

            StartCoroutine(this.DeadDelay(2.0f));
        }
        /// <summary>
        /// Runs each frame while a live enemy is in range. It stops the agent, re-picks the target
        /// when the current one died or left range, and records the new target's position. It then
        /// turns the obstacle on in place of the agent and calls `Attack`.
        /// </summary>
        protected virtual void OnAttackingEvent()
        {

            if (_nav.enabled)
                _nav.Stop();
            if (IsDead(_closestAttackingEnemy) || !_attackingEnemyList.Contains(_closestAttackingEnemy))
            {
                _closestAttackingEnemy = GetClosestAttackingEnemyGameObject(_attackingEnemyList);
                _previousAttackPosition = _closestAttackingEnemy.transform.position;
            }
            // A range unit with more than one live target in range schedules a single
            // nearest-target re-pick 3 seconds later.
            if (_isRange && _allowReselectedClosestAttackEnemyForRange)
            {
                if (_attackingEnemyList.Count(x => !IsDead(x)) > 1)
                {
                    StartCoroutine(GenericMethodVoidCallDelay(3.0f, CheckReselectedClosestAttackEnemyForRangeDelay));
                }
            }
            SetEnableNav(false, true);
            Attack();
        }
        /// <summary>
        /// Switches to the nearest live enemy in range, if there is one, then blocks further
        /// re-picks.
        /// </summary>
        private void CheckReselectedClosestAttackEnemyForRangeDelay()
        {
            {
                var attackableClosestCreepTargetLock = _attackingEnemyList.Where(x => !IsDead(x)).OrderBy(x => (x.transform.position - gameObject.transform.position).sqrMagnitude).FirstOrDefault();
                if (!IsDead(attackableClosestCreepTargetLock))
                {
                    _closestAttackingEnemy = attackableClosestCreepTargetLock;
                }
            }
            _allowReselectedClosestAttackEnemyForRange = false;
        }
        /// <summary>
        /// Chases only after the enemy sensor has engaged the unit, so idle units hold their
        /// position.
        /// </summary>
        protected virtual void OnEndAttackEvent()
        {
            if (!_defaultStatePosition)
                MoveToCloseEnemyObject();
        }
        /// <summary>
        /// Started by `OnDeadEvent`. Deactivating the object also stops any of its coroutines still
        /// running.
        /// </summary>
        protected IEnumerator DeadDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Adds a spell once per name, creating the `SpellManager` on first use. The description is
        /// appended with a leading comma and the ends are trimmed: "" plus ",Fire" gives "Fire",
        /// then ",Ice" gives "Fire,Ice".
        /// </summary>
        public void AddSpell(string spellName, string spellDesc, SpellDocument spellDoc = null)
        {
            if (_spellManager == null)
                _spellManager = gameObject.AddComponent<SpellManager>();
            if (!_spellNameList.Contains(spellName))
            {
                if (_spellManager._unitscript == null)
                    _spellManager._unitscript = this;
                _spellNameList.Add(spellName);
                _spellNames += ("," + spellDesc);
                _spellManager.AddSpell(spellName, spellDoc);
            }
            _spellNames = _spellNames.Trim(new char[] { ',' }).Trim(new char[] { ' ' });
        }
        /// <summary>
        /// Resets a pooled unit for reuse after `DeadDelay` deactivated it. It must run after
        /// `Start`, because it uses `_nav` and the health bar objects. It clears target lists,
        /// animation, modifiers and targeting flags, and restores the health bar, position and
        /// mana.
        /// </summary>
        public virtual void Initialise()
        {
            gameObject.SetActive(true);
            // The agent is turned off here and only re-enabled by `SetEnableNav(true, false)`
            // after the position and speed are restored.
            _nav.enabled = false;
            _healtIndicatorObject.SetActive(true);
            _healtIndicatorObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            _healtIndicatorObject.transform.localPosition = Vector3.zero;
            _defaultStatePosition = true;
            // `RemoveAll(x => true)` empties each list in place.
            _attackingEnemyList.RemoveAll(x => true);
            _aoeSpelltargetAllyList.RemoveAll(x => true);
            _aoespelltargetEnemyList.RemoveAll(x => true);
            _closestAttackingEnemy = null;
            if (_animator)
            {
                _animator.SetBool("IsIdle", true);
                _animator.SetBool("IsAttack", false);
                _animator.SetBool("IsDead", false);
                _animator.speed = 1.0f;
            }
            else
            {
                _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_IDLE));

            }
            // Units with the `int.MaxValue` mana marker keep their current position.
            if (_maxMana != int.MaxValue)
                transform.position = new Vector3(_originTransformPosition.x, _originTransformPosition.y, _originTransformPosition.z);
            _noAttackWithEnemySensorTimeNavAgenCountDown_1stOption = MOVE_TIME_NAVAGENT_1stOption;
            _enemyObjectSensorList.RemoveAll(x => true);
            _nav.speed = _moveSpeed;
            _overrideNavAgentNavigation = _originalOverrideNavAgentNavigation;
            SetEnableNav(true, false);
            _spellResistance = 1.0f;
            if (gameObject.GetComponent<CapsuleCollider>())
                gameObject.GetComponent<CapsuleCollider>().enabled = true;
            gameObject.SetActive(true);
            _currentHealth = _maxHealth;
            _moveStopDeltaTime = 0.0f;
            _isAlreadyDead_FixBug = false;
            _healtBarHolderObject.GetComponent<Renderer>().material.color = Color.white;
            _healtBarHolderObject.SetActive(true);

            _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.green;
            // Faces toward +z at the unit's own height.
            transform.LookAt(new Vector3(transform.position.x, transform.position.y, 50));
            _moveInCircleDirection = Vector3.up;
            // Replaces the shared static list for every unit.
            _aiTargetedEnemyList = new List<GameObject>();
            _reverseMoveAroundDirection = false;
            if (_maxMana < int.MaxValue)
                _currentMana = _maxMana;
            else
                if (_maxMana < 0)
                _maxMana = 120;
            _isReadyToMoveAndFightByUserControl = false;
            _listCastedSpellParticleTrack.RemoveAll(x => true);
            _allowFirstTimeCircleMoreTime = true;
            _freezeTime = 0;
            _attackSpeedExtra = 0;
            _attackSpeedCountDown = 0;
            _moveSpeedExtra = 0;
            _moveSpeedCountDown = 0;
            _attackDamagExtra = 0;
            _attackDamageCountDown = 0;
            _attackDamageReduction = 0;
            _attackDamageReductionCountDown = 0;
            _lifeStealCountDown = 0;
            _manaRegnerationCoundDown = 0;
            _armourExtra = 0;
            _armourCountDown = 0;
            _disabledCountDown = 0;
            _armourReduction = 0;
            _armourReductionCountDown = 0;
            _moveSpeedReduction = 0;
            _moveSpeedReductionCountDown = 0;
            _lifeSteal = 0;
            _lifeStealCountDown = 0;
            _attackSpeedReduction = 0;
            _attackSpeedReductionCountDown = 0;
            _spelledDamagePerSecond = 0;
            _spelledDamagePerSecondNumberOfTimes = 0;
            _spelledDamagePerSecondIntervalCountDown = 0;
            _spelledReturnDamagPerAttack = 0;
            _spelledReturnDamagePerAttackCountDown = 0;
            _allowCalcalateAIEnemyBuildStrategy = true;
            _allowToSetSecondTargetToNull = true;
            _allowTimeToCheckCloseEnemyMove = true;
            _secondEnemyTarget = null;
            // Static flag shared by all units, reset whenever any unit is reinitialised.
            PlayerUnitScript.NoNeedToWaitInDefaultPosition = false;
            // Each ability resets its own state.
            if (_spellManager)
                foreach (var bAbility in _spellManager._spells)
                {
                    bAbility.Initialise();
                }
            if (_listCastedSpellParticleTrack.Count > 0)
            {
                if (_listCastedSpellParticleTrack.All(x => x != null))
                {
                    foreach (GameObject eachSpellParticle in _listCastedSpellParticleTrack)
                    {
                        if (eachSpellParticle != null)
                            Destroy(eachSpellParticle);
                    }
                }
            }
        }
        /// <summary>
        /// Only the first enemy to enter while the unit is unengaged starts the chase. Setting
        /// `_attackDeltaTime` to 2 makes the first hit ready at once for units at 2 seconds per hit
        /// or faster. An enemy at greater or equal x makes the unit circle on the down axis,
        /// otherwise the up axis.
        /// </summary>
        public virtual void OnTriggerEnter_EnemySensor(Collider collid)
        {
            if (collid.gameObject.tag == _enemyTag && _defaultStatePosition)
            {
                _attackDeltaTime = 2;

                if ((collid.gameObject.transform.position - transform.position).x >= 0)
                {
                    _moveInCircleDirection = Vector3.down;
                }
                else
                {
                    _moveInCircleDirection = Vector3.up;
                }
                MoveToCloseEnemyObject(collid.gameObject);
                if (_defaultStatePosition)
                    _defaultStatePosition = false;
            }
            // Any enemy entering sets the circling timer to 3 seconds, even for an already engaged
            // unit.
            if (collid.gameObject.tag == _enemyTag)
                _moveInCircleTimeCount = 3.0f;
        }
        public virtual void OnTriggerExit_EnemySensor(Collider collid)
        {
        }
        /// <summary>
        /// Adds each active enemy once. The exit callback removes it.
        /// </summary>
        public virtual void OnTriggerEnter_AttackSensor(Collider collid)
        {
            if (collid.gameObject.tag == _enemyTag && collid.gameObject.activeSelf && !_attackingEnemyList.Contains(collid.gameObject) && collid.gameObject.activeSelf)
            {
                _attackingEnemyList.Add(collid.gameObject);
            }
        }
        public virtual void OnTriggerExit_AttackSensor(Collider collision)
        {
            if (collision.gameObject.tag == _enemyTag && _attackingEnemyList.Contains(collision.gameObject))
            {
                _attackingEnemyList.Remove(collision.gameObject);

            }
        }
        /// <summary>
        /// Tracks same-tag units, using this object's own tag, that come near.
        /// </summary>
        public virtual void OnTriggerEnter_AIMoveSensor(Collider collider)
        {
            if (collider.gameObject.tag == tag && !_sourroundGameObjectWhenBlocked.Contains(collider.gameObject))
            {
                _sourroundGameObjectWhenBlocked.Add(collider.gameObject);
            }
        }

        public virtual void OnTriggerExit_AIMoveSensor(Collider collid)
        {
            if (collid.gameObject.tag == this.tag && _sourroundGameObjectWhenBlocked.Contains(collid.gameObject))
            {
                _sourroundGameObjectWhenBlocked.Remove(collid.gameObject);
            }
        }
        /// <summary>
        /// The AOE lists follow the same add-once and remove-on-exit rule as the attack list.
        /// </summary>
        public virtual void OnAOESpellEnter_EnemySensor(Collider collider)
        {
            if (collider.gameObject.tag == _enemyTag && !_aoespelltargetEnemyList.Contains(collider.gameObject))
            {
                _aoespelltargetEnemyList.Add(collider.gameObject);
            }
        }

        public virtual void OnAOESpellExit_EnemySensor(Collider collision)
        {
            if (collision.gameObject.tag == _enemyTag && _aoespelltargetEnemyList.Contains(collision.gameObject))
            {
                _aoespelltargetEnemyList.Remove(collision.gameObject);
            }
        }
        public virtual void OnAOESpellEnter_AllySensor(Collider collider)
        {
            if (collider.gameObject.tag == tag && !_aoeSpelltargetAllyList.Contains(collider.gameObject))
            {
                _aoeSpelltargetAllyList.Add(collider.gameObject);
            }
        }

        public virtual void OnAOESpellExit_AllySensor(Collider collision)
        {
            if (collision.gameObject.tag == tag && _aoeSpelltargetAllyList.Contains(collision.gameObject))
            {
                _aoeSpelltargetAllyList.Remove(collision.gameObject);
            }
        }
        /// <summary>
        /// The index is a `LegacyAnimationState` value cast to int, so the avatar must hold at
        /// least that many clips in the expected order.
        /// </summary>
        protected string GetClipNameByIndex(int index)
        {
            return _legacyAnimationNamesBug[index];
        }
        /// <summary>
        /// Stores the spawn point so `Initialise` can return the unit there.
        /// </summary>
        public void SetStartPosition(Vector3InInt positon)
        {
            _originTransformPosition = positon;
            transform.position = new Vector3(_originTransformPosition.x, _originTransformPosition.y, _originTransformPosition.z);
        }
        /// <summary>
        /// Converts seconds per hit into hits per second, adds the fractional modifiers and
        /// converts back, with a floor of 0.2 seconds. For example, a base of 2 s with extra 0.5
        /// gives 0.5 + 0.25 = 0.75 hits/s, about 1.33 s per hit. A reduction of -0.5 gives 0.25
        /// hits/s, or 4 s per hit.
        /// </summary>
        public float GetOverAllAttackSpeedInSecondPerHit()
        {
            if (_attackSpeedExtra > 0 || _attackSpeedReduction != 0)
            {
                float attackSpeedPerSecond = 1.0f / _attackSpeedPerDamage;
                float atkSpeedExtra = attackSpeedPerSecond * _attackSpeedExtra;
                float atkSpeedReduction = attackSpeedPerSecond * _attackSpeedReduction;
                float sumAtkSpeed = attackSpeedPerSecond + atkSpeedExtra + atkSpeedReduction;
                float overallSecondPerHit = 1.0f / sumAtkSpeed;
                return overallSecondPerHit < 0.2f ? 0.2f : overallSecondPerHit;
            }
            else
            {
                return _attackSpeedPerDamage;
            }
        }
        /// <summary>
        /// While an attack state plays, the Animator speed is set to clip length / seconds per hit
        /// + 0.02. A 1 s clip at 2 s per hit plays at 0.52, so one swing spans about one hit
        /// interval.
        /// </summary>
        protected void AdjustAnimationSpeedMatchAttackSpeed()
        {
            if (_animator)
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("attack1")
                    || _animator.GetCurrentAnimatorStateInfo(0).IsName("attack2")
                    || _animator.GetCurrentAnimatorStateInfo(0).IsName("attack3")
                    || _animator.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
                {
                    AnimatorStateInfo animationInfo = _animator.GetCurrentAnimatorStateInfo(0);
                    float currectClipLength = _animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
                    if (currectClipLength > 0)
                        _animator.speed = currectClipLength / GetOverAllAttackSpeedInSecondPerHit() + 0.02f;
                }
            }
        }
        private IEnumerator ShowCurrentClipLength()
        {
            yield return new WaitForEndOfFrame();

            if (_prefabName == "BoxerDimple")
                print("current clip length end frame = " + _animator.GetCurrentAnimatorStateInfo(0).length);
        }
        /// <summary>
        /// With the override set, both the agent and the obstacle are forced off. Otherwise,
        /// enabling the agent first turns the obstacle off, then the obstacle is set to the
        /// requested state. Callers pass (false, true) while attacking so moving units path around
        /// a fighting one.
        /// </summary>
        protected void SetEnableNav(bool enableNav, bool enableNabObs = false)
        {
            if (_overrideNavAgentNavigation)
            {
                if (_nav.enabled)
                    _nav.enabled = false;
                if (_navObs.enabled)
                    _navObs.enabled = false;
            }
            else
            {
                if (_nav.enabled != enableNav)
                {
                    if (enableNav)
                        if (_navObs && _navObs.enabled)
                            _navObs.enabled = false;
                    _nav.enabled = enableNav;

                }
                if (_navObs && _navObs.enabled != enableNabObs)
                    _navObs.enabled = enableNabObs;
            }

        }

        /// <summary>
        /// Called each frame in combat. It syncs animation to attack speed, resets the stall and
        /// circling timers and sets `_isAttacking`. Only when the timer has reached the
        /// seconds-per-hit and the target is alive and still in range does it turn toward the
        /// target, broadcast gun and spell messages, play sound and schedule damage. Otherwise
        /// abilities get their cooldown stage.
        /// </summary>
        protected virtual void Attack()
        {
            AdjustAnimationSpeedMatchAttackSpeed();
            if (_spellManager)
                foreach (var bAbility in _spellManager._spells)
                {
                    if (bAbility is BaseAbility)
                        bAbility.ReadyInAttackIntervalStage();
                }
            if (_animator)
            {
                if (_animator.GetBool("IsIdle"))
                    _animator.SetBool("IsIdle", false);
                if (!_animator.GetBool("IsAttack"))
                    _animator.SetBool("IsAttack", true);
            }
            else
            {
                // Idle and walk are stopped, and the next attack clip starts only when nothing is
                // playing, so swings are not cut. Each clip's speed is length / seconds per hit ×
                // 1.05: a 1.5 s clip at 1 s per hit plays at 1.575, finishing just inside the hit
                // interval.
                if (_animationLegacy.IsPlaying(GetClipNameByIndex((int)LegacyAnimationState.LAS_IDLE))
                    || _animationLegacy.IsPlaying(GetClipNameByIndex((int)LegacyAnimationState.LAS_WALK)))
                    _animationLegacy.Stop();
                if (_animationLegacy != null && !_animationLegacy.isPlaying)
                {
                    if (_attackCountForKing_Bug == 1 && _animationLegacy)
                    {
                        _animationLegacy[GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK1)].speed = (_animationLegacy[GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK1)].length / GetOverAllAttackSpeedInSecondPerHit()) * 1.05f;
                        _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK1));
                    }
                    else if (_attackCountForKing_Bug == 2)
                    {
                        _animationLegacy[GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK2)].speed = (_animationLegacy[GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK2)].length / GetOverAllAttackSpeedInSecondPerHit()) * 1.05f;
                        _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK2));
                    }
                    else
                    {
                        _animationLegacy[GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK3)].speed = _animationLegacy[GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK3)].length / GetOverAllAttackSpeedInSecondPerHit() * 1.05f;
                        // Setting the counter to 0 lets the increment below bring the cycle back
                        // to 1.
                        _attackCountForKing_Bug = 0;
                        _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_ATTACK3));
                    }
                    _attackCountForKing_Bug++;
                }
            }
            // Combat resets both movement timers, so a fight never counts as being stuck.
            _noAttackWithEnemySensorTimeNavAgenCountDown_1stOption = MOVE_TIME_NAVAGENT_1stOption;
            this._moveInCircleTimeCount = MOVE_TIME_NAVAGENT_1stOption;
            if (!PlayerUnitScript.NoNeedToWaitInDefaultPosition)
            {
                PlayerUnitScript.NoNeedToWaitInDefaultPosition = true;
            }
            _isAttacking = true;
            if (_attackDeltaTime >= GetOverAllAttackSpeedInSecondPerHit() && !IsDead(_closestAttackingEnemy) && _attackingEnemyList.Contains(_closestAttackingEnemy))
            {
                Vector3 target = _closestAttackingEnemy.transform.position - transform.position;
                Quaternion lookRot = Quaternion.LookRotation(target);
                // `Slerp` clamps its factor to 1, so at 60 fps and speed 2 (factor about 6.7) the
                // unit effectively snaps to face the target.
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, Time.deltaTime * _moveSpeed * 200.0f);

                // The listed spell names become messages to child components. Gun and melee
                // messages receive half the seconds per hit. The warlock variant receives target
                // distance + 3 + the target's capsule radius, so the target needs a
                // `CapsuleCollider`.
                foreach (string spellName in _spellNameList)
                {
                    if (spellName == "GunFire")
                        BroadcastMessage("GunFire", GetOverAllAttackSpeedInSecondPerHit() / 2);
                    else if (spellName == "GunFireWithDistanceForWarlock")
                    {
                        float distance = Vector3.Distance(transform.position, _closestAttackingEnemy.transform.position) + 3;
                        distance += _closestAttackingEnemy.GetComponent<CapsuleCollider>().radius;
                        BroadcastMessage("GunFireWithDistanceForWarlock", distance);
                    }
                    else if (spellName == "GunFire1")
                        BroadcastMessage("GunFire1", GetOverAllAttackSpeedInSecondPerHit() / 2);
                    else if (spellName == "MeleeSpell")
                        BroadcastMessage("MeleeSpell", GetOverAllAttackSpeedInSecondPerHit() / 2);
                    if (spellName == "BuildInParticle")
                        BroadcastMessage("ShowBuildInParticle");
                }
                _attackDeltaTime = 0;
                if (_audioSrc)
                    _audioSrc.Play();
                if (_debug == DebugMode.ShowAttack)
                    debugGameStatus();
                if (_animator)
                {
                    _animator.SetTrigger("Attack");
                }
                // Damage lands after 40% of the hit interval (0.8 s at 2 s per hit). If the target
                // has a `DefenseAbility`, that ability computes the damage taken.
                if (!IsDead(_closestAttackingEnemy))
                {
                    if (_overrideAttackDamageBySpell == false)
                    {
                        GameBaseUnitScript tgus = _closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                        if (tgus != null)
                        {
                            BaseAbility enemyReduceDmgSpell = null;
                            if (tgus._spellManager)
                                enemyReduceDmgSpell = tgus._spellManager._spells.Where(x => x is DefenseAbility).FirstOrDefault();
                            if (enemyReduceDmgSpell)
                                StartCoroutine(SetEnemyTakeDamageWithDefenseAbilityDelay(GetOverAllAttackSpeedInSecondPerHit() * 0.4f, enemyReduceDmgSpell, tgus));
                            else
                                StartCoroutine(SetEnemyTakeDamageDelay(GetOverAllAttackSpeedInSecondPerHit() * 0.4f, tgus));
                        }
                        // Only attack and cast ability types fire with a direct hit.
                        if (_spellManager)
                            foreach (var bAbility in _spellManager._spells)
                            {
                                if (bAbility is AttackAbilityWithTargetAndSourceEffect || bAbility is AttackAbilityWithTargetOnlyEffect)
                                {
                                    bAbility.Attack();
                                }
                                else if (bAbility is AttackAbility)
                                {
                                    bAbility.Attack();
                                }
                                else if (bAbility is CastAbility)
                                    bAbility.Attack();
                            }
                    }
                    else
                    {
                        // With the override set, every ability's `Attack` runs in place of direct
                        // damage.
                        if (_spellManager)
                            foreach (var bAbility in _spellManager._spells)
                            {
                                if (bAbility is BaseAbility)
                                    bAbility.Attack();
                            }
                    }
                }
            }
            else
            {
                if (_spellManager)
                    foreach (var bAbility in _spellManager._spells)
                    {
                        if (bAbility is BaseAbility)
                            bAbility.CoolDownAttackIntervalStage();
                    }
                // When the target and everything else in range is dead, the unit goes back to
                // chasing.
                if (IsDead(_closestAttackingEnemy) && _attackingEnemyList.All(x => IsDead(x)))
                {
                    MoveToCloseEnemyObject();
                }
            }
        }
        /// <summary>
        /// Fires the spell after the delay only if this unit is still alive and the spell still
        /// exists.
        /// </summary>
        protected IEnumerator AttackSpellDelay(float delay, BaseAbility spell)
        {
            yield return new WaitForSeconds(delay);
            if (!IsDead(gameObject))
                if (spell)
                    spell.Attack();
        }
        /// <summary>
        /// Scales the indicator width by the health fraction, with negative health shown as zero.
        /// It shifts the indicator by half the lost width: at 40/100 health the width is 1.2 × 0.4
        /// = 0.48 and x moves by (1.2 − 0.48) / 2 = 0.36. Colour is green from 60%, yellow below
        /// 60%, red near 25%, and each colour is only reassigned when it differs.
        /// </summary>
        public void UpdateHealthBar()
        {
            if (_healtIndicatorObject != null)
            {
                _healtIndicatorObject.transform.localScale = new Vector3(_oringalHealthSizeVector.x * (Mathf.Max(_currentHealth, 0) / _maxHealth),
                                              _oringalHealthSizeVector.y,
                                              _oringalHealthSizeVector.z);
                if (_currentHealth <= 0)
                {
                    _healtIndicatorObject.SetActive(false);
                }

                if (_healtBarHolderObject)
                {
                    Vector3 _healthIndicatorNewLocalPosition = _healtIndicatorObject.transform.localPosition;
                    _healthIndicatorNewLocalPosition.x = (_oringalHealthSizeVector.x - _healtIndicatorObject.transform.localScale.x) / 2;
                    _healtIndicatorObject.transform.localPosition = _healthIndicatorNewLocalPosition;

                    if (_currentHealth >= _maxHealth * 0.60 && _healtIndicatorObject.GetComponent<Renderer>().material.color != Color.green)
                        _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.green;
                    else if (_currentHealth < _maxHealth * 0.60 && _currentHealth >= _maxHealth * 0.25f && _healtIndicatorObject.GetComponent<Renderer>().material.color != Color.yellow)
                        _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.yellow;
                    else if (_currentHealth <= _maxHealth * 0.25f && _healtIndicatorObject.GetComponent<Renderer>().material.color != Color.red)
                        _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.red;
                }
            }
        }
        /// <summary>
        /// Adds the fractional modifiers to the base speed, with a floor of 0.5. For example, base
        /// 2, extra 0.5 and reduction -0.3 give 2 + 1 − 0.6 = 2.4.
        /// </summary>
        protected float GetOverallMoveSpeed()
        {
            float overallmsExtraReduction = _moveSpeed + (_moveSpeed * _moveSpeedExtra) + (_moveSpeed * _moveSpeedReduction);
            return overallmsExtraReduction <= 0.5f ? 0.5f : overallmsExtraReduction;
        }
        /// <summary>
        /// One chase step toward the given enemy, skipped while attacking. Every 4 s it checks
        /// progress and forces circling if the unit moved less than 1 unit. With no live attack
        /// target and a negative circling timer, it orbits the enemy without the agent. Otherwise
        /// it faces the enemy and moves by agent, by `MoveTowards` when the override is set, or by
        /// `MoveTowards` after 20 s stuck.
        /// </summary>
        protected virtual void MoveToCloseEnemyObject(GameObject targedSensedEnemyToMoveTo)
        {

            if (!IsDead(gameObject))
            {
                if (_isAttacking)
                {
                    return;
                }
                if (!IsDead(targedSensedEnemyToMoveTo))
                {
                    _noAttackWithEnemySensorTimeNavAgenCountDown_1stOption -= Time.deltaTime;
                    if (!_overrideNavAgentNavigation)
                    {
                        if (_noAttackWithEnemySensorTimeNavAgenCountDown_1stOption < 0)
                        {
                            // Setting the timer to -0.5 starts the circling branch below from this
                            // step on.
                            if ((_oldPositionIn4Seconcds - gameObject.transform.position).sqrMagnitude < 1f)
                            {
                                _moveInCircleTimeCount = -0.5f;
                            }
                            _noAttackWithEnemySensorTimeNavAgenCountDown_1stOption = MOVE_TIME_NAVAGENT_1stOption;
                            _oldPositionIn4Seconcds = gameObject.transform.position;
                        }
                    }

                    if (_animator)
                    {
                        _animator.SetBool("IsAttack", false);
                        _animator.SetBool("IsIdle", false);
                    }
                    else
                    {
                        _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_WALK));
                    }
                    if (!_overrideNavAgentNavigation)
                    {
                        // The circling timer runs down only while the unit stands still.
                        if ((_previousPosition - gameObject.transform.position).sqrMagnitude < 0.0001f && _moveInCircleTimeCount > 0)
                        {
                            _moveInCircleTimeCount -= Time.deltaTime;
                        }
                    }
                    if (!_overrideNavAgentNavigation && IsDead(_closestAttackingEnemy) && _moveInCircleTimeCount < 0 && DefaultMoveAroundWhenBlock1stAttack != 0)
                    {
                        _moveInCircleTimeCount -= Time.deltaTime;
                        SetEnableNav(false, false);

                        // Each step taken at or beyond x = ±9.8 flips the circling axis.
                        if (transform.position.x >= 9.8f || transform.position.x <= -9.8f)
                        {
                            _reverseMoveAroundDirection = true;
                        }
                        if (_reverseMoveAroundDirection)
                        {
                            _moveInCircleDirection.y = -_moveInCircleDirection.y;
                            _reverseMoveAroundDirection = !_reverseMoveAroundDirection;
                        }
                        // Angular speed covers one full orbit at move speed, scaled by 0.6. For
                        // radius 3 and speed 2, one orbit is 18.85 units over 9.42 s, about 38°/s,
                        // so the unit turns about 23°/s.
                        float distanceRadius = Vector3.Distance(targedSensedEnemyToMoveTo.transform.position, transform.position);

                        float circumference = 2 * distanceRadius * Mathf.PI;
                        float travelTime = circumference / GetOverallMoveSpeed();//repeat every travelTime secs
                        transform.RotateAround(targedSensedEnemyToMoveTo.transform.position, _moveInCircleDirection, (Time.deltaTime * 360 / travelTime) * 0.6f);
                        // Circling ends and the timer returns to 4 once it drops below -2.5 on the
                        // first circle, or -2.0 on later ones. From -0.5 that is 2 s and 1.5 s of
                        // circling.
                        if (_allowFirstTimeCircleMoreTime)
                        {
                            if (_moveInCircleTimeCount < DefaultMoveAroundWhenBlock1stAttack)
                            {
                                _moveInCircleTimeCount = MOVE_TIME_NAVAGENT_1stOption;
                                _allowFirstTimeCircleMoreTime = false;
                            }
                        }
                        else
                        {
                            if (_moveInCircleTimeCount < DefaultMoveAroundWhenBlockSubSequenAttack)
                            {
                                _moveInCircleTimeCount = MOVE_TIME_NAVAGENT_1stOption;
                            }
                        }
                    }
                    else
                    {

                        if (!IsDead(targedSensedEnemyToMoveTo))
                        {
                            transform.transform.LookAt(targedSensedEnemyToMoveTo.transform.position);
                        }
                        if (_freezeTime >= 20)
                        {
                            if (!IsDead(targedSensedEnemyToMoveTo))
                            {
                                SetEnableNav(false, false);
                                transform.position = Vector3.MoveTowards(transform.position, targedSensedEnemyToMoveTo.transform.position, GetOverallMoveSpeed() * Time.deltaTime);
                            }
                        }
                        else
                        {
                            // Stuck time accumulates only while the unit stands still at least 3
                            // units from the target (squared distance 9).
                            if ((_previousPosition - gameObject.transform.position).sqrMagnitude < 0.0001f)
                            {
                                if ((transform.position - targedSensedEnemyToMoveTo.transform.position).sqrMagnitude >= 9)
                                    _freezeTime += Time.deltaTime;
                            }
                            if (_overrideNavAgentNavigation)
                            {
                                if (!IsDead(targedSensedEnemyToMoveTo))
                                {
                                    SetEnableNav(false, false);
                                    transform.position = Vector3.MoveTowards(transform.position, targedSensedEnemyToMoveTo.transform.position, GetOverallMoveSpeed() * Time.deltaTime);
                                }
                            }
                            else //unity nav doing
                            {
                                SetEnableNav(true, false);
                                float overallSpeed = GetOverallMoveSpeed();

                                // Keeps the agent speed in step with the current move modifiers
                                // before setting the destination.
                                if (_nav.speed != overallSpeed)
                                    _nav.speed = overallSpeed;
                                if (_nav && _nav.enabled)
                                {
                                    _nav.SetDestination(targedSensedEnemyToMoveTo.transform.position);
                                }
                            }

                        }
                    }

                }
                // Recorded for the next step's standing-still test.
                _previousPosition = gameObject.transform.position;
            }
            else
            {
                // A dead unit goes idle and only refreshes its 4-second reference position.
                if (_animator)
                {
                    _animator.SetBool("IsAttack", false);
                    _animator.SetBool("IsIdle", true);
                }
                else
                {
                    if (!_animationLegacy.isPlaying)
                    {
                        _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_IDLE));
                    }
                }
                _oldPositionIn4Seconcds = gameObject.transform.position;
            }
        }


        /// <summary>
        /// AI must find the "attached" seconcd hand that have the potental to compete with the close target to hit
        /// </summary>
        /// <param name="targetEnemy"></param>
        /// <param name="secondTargetEnemy"></param>
        /// <returns></returns>
        protected GameObject CalculateAIEnemyBuildStrategy(GameObject targetEnemy, GameObject secondTargetEnemy = null)
        {
            GameObject outSecondTargetEnemy = null;
            if (!IsDead(targetEnemy))
            {
                //intersection with the following for keep track only the gameobject isAttacking too
                int count = targetEnemy.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Where(x => !IsDead(x) && x.GetComponent<GameBaseUnitScript>()._isAttacking
                    && x.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Contains(targetEnemy)).Count();
                int totalOverrollSensorOfEnemyTargetAbleToAttachAmt = 6;
                if (count >= totalOverrollSensorOfEnemyTargetAbleToAttachAmt)
                {
                    if (_enemyTag == "Player")
                    {
                        outSecondTargetEnemy = GetClosestEnemyGameObject(_enemyTag, _gameManager._playerUnits, targetEnemy);
                    }
                    else
                    {
                        outSecondTargetEnemy = GetClosestEnemyGameObject(_enemyTag, _gameManager._CreepLevelUnits, targetEnemy);
                    }
                    if (!IsDead(outSecondTargetEnemy) && outSecondTargetEnemy.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Where(x => !IsDead(x) && x.GetComponent<GameBaseUnitScript>()._isAttacking
                        && x.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Contains(targetEnemy)).Count() > totalOverrollSensorOfEnemyTargetAbleToAttachAmt - 3)
                    {
                        _allowCalcalateAIEnemyBuildStrategy = false;
                        outSecondTargetEnemy = targetEnemy;
                    }
                    else if (!IsDead(outSecondTargetEnemy) && outSecondTargetEnemy.GetComponent<GameBaseUnitScript>()._isAttacking)
                    {
                        _allowCalcalateAIEnemyBuildStrategy = false;
                    }
                    else
                    {
                        outSecondTargetEnemy = null;
                    }
                }
            }
            return outSecondTargetEnemy;
        }
        /// <summary>
        /// Ends the 10-second lock on the second target started by `MoveToCloseEnemyObject()`.
        /// </summary>
        private IEnumerator SetSecondTargetToNullDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _secondEnemyTarget = null;
        }
        /// <summary>
        /// Return the attack enemy or null if there not attack enemy object
        /// </summary>
        /// <returns></returns>
        protected GameObject MoveToCloseEnemyObject()
        {
            if (_animator)
            {
                _animator.SetBool("IsAttack", false);
            }
            else
            {
                _animationLegacy.Play(GetClipNameByIndex((int)LegacyAnimationState.LAS_WALK));
            }

            GameObject closestEnemyToMoveTo = null;//Must turn nav to false then only can update the enemy to move correctly
            closestEnemyToMoveTo = GetClosestEnemyGameObject(_enemyTag);
            if (_allowCalcalateAIEnemyBuildStrategy)
            {
                _secondEnemyTarget = CalculateAIEnemyBuildStrategy(closestEnemyToMoveTo);
            }
            // A locked second target is used only while it has at most 4 engaged attackers,
            // otherwise it is dropped.
            if (!IsDead(_secondEnemyTarget) && !_allowCalcalateAIEnemyBuildStrategy)
            {
                int operatedCount = _secondEnemyTarget.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Where(x => !IsDead(x) && x.GetComponent<GameBaseUnitScript>()._isAttacking
                        && x.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Contains(_secondEnemyTarget)).Count();
                if (operatedCount <= 4)
                {
                    closestEnemyToMoveTo = _secondEnemyTarget;
                    _closestEnemyMoveDetect = _secondEnemyTarget;
                }
                else
                {
                    _secondEnemyTarget = null;
                }
            }
            // Starts the 10-second expiry once per lock and allows an immediate retarget to the
            // second target.
            if (_allowToSetSecondTargetToNull && !IsDead(_secondEnemyTarget) && !_allowCalcalateAIEnemyBuildStrategy)
            {
                StartCoroutine(SetSecondTargetToNullDelay(10.0f));
                _allowToSetSecondTargetToNull = false;
                _allowTimeToCheckCloseEnemyMove = true;
            }
            if (!IsDead(closestEnemyToMoveTo))
            {
                if (IsDead(_closestEnemyMoveDetect) || _allowTimeToCheckCloseEnemyMove)
                {
                    _allowTimeToCheckCloseEnemyMove = false;
                    _closestEnemyMoveDetect = closestEnemyToMoveTo;
                    if (!IsDead(_secondEnemyTarget) && !_allowCalcalateAIEnemyBuildStrategy)
                        StartCoroutine(GenericMethodVoidCallDelay(10.0f, SetIsTimeToCheckEnemyMove));
                    else
                        StartCoroutine(GenericMethodVoidCallDelay(1.0f, SetIsTimeToCheckEnemyMove));

                }
                if (this.tag == "Creep" && !IsDead(_closestEnemyMoveDetect))
                {
                    // Creeps farther than about 7.7 units (melee, squared 60) or 8.9 units (range,
                    // squared 80) walk straight at the target without the agent. Closer ones use
                    // the normal chase step.
                    if ((!_isRange && (gameObject.transform.position - _closestEnemyMoveDetect.transform.position).sqrMagnitude > 60) ||
                        (_isRange && (gameObject.transform.position - _closestEnemyMoveDetect.transform.position).sqrMagnitude > 80))
                    {//not allow far away to fight and then chase back and back forth create a lot of ordering batching
                        SetEnableNav(false, false);
                        transform.LookAt(_closestEnemyMoveDetect.transform.position);
                        transform.position = Vector3.MoveTowards(transform.position, _closestEnemyMoveDetect.transform.position, Time.deltaTime * GetOverallMoveSpeed());
                    }
                    else
                    {
                        MoveToCloseEnemyObject(_closestEnemyMoveDetect);
                    }

                }
                else
                {
                    MoveToCloseEnemyObject(_closestEnemyMoveDetect);
                }
            }
            else
            {

                if (_animator)
                {
                    _animator.SetBool("IsAttack", false);
                }
                if (_spellManager)//this is the verly rare spot where the line in start not work and need this line which is odd
                    foreach (var bAbility in _spellManager._spells)
                    {
                        if (bAbility is BaseAbility)
                            bAbility.CompleteLevel();
                    }
                _defaultStatePosition = true;
            }
            return _closestEnemyMoveDetect;
        }
        /// <summary>
        /// Runs the action after the delay, unless the object is deactivated first, which stops the
        /// coroutine.
        /// </summary>
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action methodVoidName)
        {

            yield return new WaitForSeconds(delay);
            methodVoidName();
        }
        /// <summary>
        /// Re-opens the chase-target refresh gate.
        /// </summary>
        protected void SetIsTimeToCheckEnemyMove()
        {
            _allowTimeToCheckCloseEnemyMove = true;
        }
        /// <summary>
        /// Uses the value returned by the defender's `TakeDamageAbility` as damage dealt. That
        /// value drives reflected damage (40 dealt at 0.25 reflects 10) and life steal (40 at 0.1
        /// heals 4, capped at max health).
        /// </summary>
        protected IEnumerator SetEnemyTakeDamageWithDefenseAbilityDelay(float delay, BaseAbility enemyReduceDmgSpell, GameBaseUnitScript enemyGameBaseUnitScript)
        {
            yield return new WaitForSeconds(delay);
            if (enemyReduceDmgSpell != null)
            {
                float pureDamage = enemyReduceDmgSpell.TakeDamageAbility(gameObject);
                if (_spelledReturnDamagPerAttack > 0)
                {
                    float returnDamage = pureDamage * _spelledReturnDamagPerAttack;
                    TakeMyHealthDamage(returnDamage);
                }
                if (_lifeSteal > 0)
                {
                    _currentHealth += pureDamage * _lifeSteal;
                    if (_currentHealth > _maxHealth)
                        _currentHealth = _maxHealth;
                }
            }

        }
        /// <summary>
        /// Plain hit: the target computes damage from this attacker, then reflect and life steal
        /// apply as in the defense variant.
        /// </summary>
        protected IEnumerator SetEnemyTakeDamageDelay(float delay, GameBaseUnitScript enemyGameBaseUnitScript)
        {
            yield return new WaitForSeconds(delay);
            float pureDamage = enemyGameBaseUnitScript.TakeMyHealthDamage(gameObject);
            if (_spelledReturnDamagPerAttack > 0)
            {
                float returnDamage = pureDamage * _spelledReturnDamagPerAttack;
                TakeMyHealthDamage(returnDamage);
            }
            if (_lifeSteal > 0)
            {
                _currentHealth += pureDamage * _lifeSteal;
                if (_currentHealth > _maxHealth)
                    _currentHealth = _maxHealth;
            }
        }
        /// <summary>
        /// `_isAttacking` clears as soon as the coroutine starts. Only the animation stop waits for
        /// the delay.
        /// </summary>
        protected IEnumerator SetStopAttackingDelay(float delay)
        {
            _isAttacking = false;

            yield return new WaitForSeconds(delay);
            if (_animator)
            {
                _animator.SetBool("IsAttack", false);
            }
            else
            {

                _animationLegacy.Stop();
            }
        }
        /// <summary>
        /// With more than one candidate, returns the nearest live one that has fewer than 5 enemies
        /// in its attack list, or null if none has. With one candidate it returns that one without
        /// checking it.
        /// </summary>
        protected GameObject GetRandomTargetEnemyGameObject(IList<GameObject> gobjList)
        {
            int index = 0;
            if (gobjList.Count > 1)
            {
                List<GameObject> orderedTargets = gobjList.Where(x => !IsDead(x)).OrderBy(y => Vector3.Distance(transform.position, y.transform.position)).ToList();
                return orderedTargets.Where(z => z.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Count < 5).FirstOrDefault();
            }
            return gobjList[index];
        }
        /// <summary>
        /// A 1–10 roll of 5 or less measures distance from this unit. Otherwise it measures from
        /// `_previousAttackPosition`, which favours targets near the last one. It returns null when
        /// no candidate is alive.
        /// </summary>
        protected virtual GameObject GetClosestAttackingEnemyGameObject(IList<GameObject> enemyList)
        {
            GameObject closestObject = null;
            int rand = S_myRandom.Next(1, 11);
            if (rand <= 5)
            {
                float closestDistanceSqr = Mathf.Infinity;
                Vector3 currentPosition = transform.position;
                foreach (GameObject potentialTarget in enemyList)
                {
                    if (!IsDead(potentialTarget))
                    {
                        Vector3 directionToTarget = potentialTarget.transform.position - currentPosition;

                        float distanceSqrToTarget = directionToTarget.sqrMagnitude;

                        if (distanceSqrToTarget < closestDistanceSqr)
                        {
                            closestObject = potentialTarget;
                            closestDistanceSqr = distanceSqrToTarget;
                        }
                    }
                }
            }
            else
            {
                float closestDistanceSqr = Mathf.Infinity;
                Vector3 currentPosition = _previousAttackPosition;
                foreach (GameObject potentialTarget in enemyList)
                {
                    if (!IsDead(potentialTarget))
                    {
                        Vector3 directionToTarget = potentialTarget.transform.position - currentPosition;

                        float distanceSqrToTarget = directionToTarget.sqrMagnitude;

                        if (distanceSqrToTarget < closestDistanceSqr)
                        {
                            closestObject = potentialTarget;
                            closestDistanceSqr = distanceSqrToTarget;
                        }
                    }
                }
            }
            return closestObject;
        }

        /// <summary>
        /// Searches the given list, or every object with the tag when no list is given. It skips
        /// dead objects and `ignoredEnemy`, and returns the nearest or null.
        /// </summary>
        protected virtual GameObject GetClosestEnemyGameObject(string tag, IList<GameObject> enemyList = null, GameObject ignoredEnemy = null)
        {
            GameObject[] gos = null;
            if (enemyList != null)
                gos = enemyList.Where(x => !IsDead(x) && x != ignoredEnemy).ToArray();
            else
                gos = GameObject.FindGameObjectsWithTag(tag).Where(x => !IsDead(x) && x != ignoredEnemy).ToArray();//this line extra for the edge case in single player mode so dead guy not density
            GameObject closestObject = null;
            float closestDistanceSqr = Mathf.Infinity;
            Vector3 currentPosition = transform.position;
            foreach (GameObject potentialTarget in gos)
            {
                Vector3 directionToTarget = potentialTarget.transform.position - currentPosition;
                float distanceSqrToTarget = directionToTarget.sqrMagnitude;
                if (distanceSqrToTarget < closestDistanceSqr)
                {
                    closestObject = potentialTarget;
                    closestDistanceSqr = distanceSqrToTarget;
                }
            }
            return closestObject;
        }
        /// <summary>
        /// Zeroes each modifier whose countdown has already run out, then advances every countdown.
        /// Because clearing runs first, a modifier lasts until the frame after its countdown passes
        /// its end. Damage over time clears when no ticks remain.
        /// </summary>
        protected void CheckInheritanceAbilityCoolDown()
        {
            if (_attackSpeedExtra != 0 && _attackSpeedCountDown <= 0)
            {
                _attackSpeedExtra = 0;
            }
            if (_moveSpeedExtra != 0 && _moveSpeedCountDown <= 0)
            {
                _moveSpeedExtra = 0;
            }
            if (_attackDamagExtra != 0 && _attackDamageCountDown <= 0)
            {
                _attackDamagExtra = 0;
            }
            if (_attackDamageReduction != 0 && _attackDamageReductionCountDown <= 0)
            {
                _attackDamageReduction = 0;
            }
            if (_armourExtra != 0 && _armourCountDown <= 0)
            {
                _armourExtra = 0;
            }
            if (_armourReduction != 0 && _armourReductionCountDown < 0)
            {
                _armourReduction = 0;
            }
            if (_moveSpeedReduction != 0 && _moveSpeedReductionCountDown < 0)
            {
                _moveSpeedReduction = 0;
            }
            if (_attackSpeedReduction != 0 && _attackSpeedReductionCountDown < 0)
            {
                _attackSpeedReduction = 0;
            }
            if (_lifeSteal != 0 && _lifeStealCountDown < 0)
            {
                _lifeSteal = 0;
            }
            if (_spelledDamagePerSecond != 0 && _spelledDamagePerSecondNumberOfTimes <= 0)
            {
                _spelledDamagePerSecond = 0;
            }
            if (_spelledReturnDamagPerAttack != 0 && _spelledReturnDamagePerAttackCountDown < 0)
            {
                _spelledReturnDamagPerAttack = 0;
            }
            _attackSpeedCountDown -= Time.deltaTime;
            _moveSpeedCountDown -= Time.deltaTime;
            _attackDamageCountDown -= Time.deltaTime;
            _attackDamageReductionCountDown -= Time.deltaTime;
            _manaRegnerationCoundDown -= Time.deltaTime;
            _armourCountDown -= Time.deltaTime;
            _disabledCountDown -= Time.deltaTime;
            _armourReductionCountDown -= Time.deltaTime;
            _moveSpeedReductionCountDown -= Time.deltaTime;
            _spelledReturnDamagePerAttackCountDown -= Time.deltaTime;
            _attackSpeedReductionCountDown -= Time.deltaTime;
            _lifeStealCountDown -= Time.deltaTime;
        }
        /// <summary>
        /// Random damage between the low and high hit damage, adjusted by the extra and reduction factors
        /// </summary>
        /// <returns></returns>
        public float GetAttackDamage()
        {
            int randomAttackDamge = S_myRandom.Next(_attackDamagePerHitLow, _attackDamagePerHitHigh + 1);
            return randomAttackDamge + (_attackDamagExtra * randomAttackDamge) + (_attackDamageReduction * randomAttackDamge);
        }
        /// <summary>
        /// return the damage the attack output will deal to the target enemy
        /// </summary>
        /// <param name="enemy"></param>
        /// <returns></returns>
        public float TakeEnemyHealthDamage(GameObject enemy, float externalDamage = 0, AttackType attkType = AttackType.Magic)
        {
            GameBaseUnitScript game = enemy.GetComponent<GameBaseUnitScript>();
            float healthDamageTaken = 0;
            if (externalDamage == 0)
            {
                healthDamageTaken = GetAttackDamage() * game.GetDamageFromEnemyAttackType(attkType);
                healthDamageTaken *= (1.0f - game.GetOverallDamageReductionFromArmour());
            }
            else
            {
                healthDamageTaken = externalDamage * game.GetDamageFromEnemyAttackType(attkType);
                healthDamageTaken *= (1.0f - game.GetOverallDamageReductionFromArmour());
            }
            float whatIf = healthDamageTaken;
            if (whatIf > game._currentHealth)
            {
                whatIf = game._currentHealth + 5.0f;
            }
            game._currentHealth -= healthDamageTaken;
            game.UpdateHealthBar();

            return whatIf;//return the damage take amount but done before reality hit
        }
        /// <summary>
        /// Roles reversed: this unit takes a hit from `enemy`, using the attacker's roll and attack
        /// type against its own armour. It reports the damage, or remaining health + 5 on overkill.
        /// </summary>
        public float TakeMyHealthDamage(GameObject enemy)
        {
            GameBaseUnitScript game = enemy.GetComponent<GameBaseUnitScript>();
            float healthDamageTaken = game.GetAttackDamage() * GetDamageFromEnemyAttackType(game._attackType);
            healthDamageTaken *= (1.0f - GetOverallDamageReductionFromArmour());
            float whatIf = healthDamageTaken;
            if (whatIf > _currentHealth)
            {
                whatIf = _currentHealth + 5.0f;
            }
            _currentHealth -= healthDamageTaken;
            UpdateHealthBar();
            return whatIf;//return the damage take amount but done before reality hit
        }
        /// <summary>
        /// Raw damage with no type or armour scaling, used for reflected damage.
        /// </summary>
        public void TakeMyHealthDamage(float physicalDamage)
        {
            _currentHealth -= physicalDamage;
            UpdateHealthBar();
        }
        /// <summary>
        /// Previews a hit without applying it, capped at remaining health. It rolls its own damage,
        /// so it can differ from a later real hit.
        /// </summary>
        public float TakeMyHealthDamageCheckUp(GameObject enemy)
        {
            GameBaseUnitScript game = enemy.GetComponent<GameBaseUnitScript>();
            float healthDamageTaken = game.GetAttackDamage() * GetDamageFromEnemyAttackType(game._attackType);
            healthDamageTaken *= (1.0f - GetOverallDamageReductionFromArmour());
            if (healthDamageTaken > _currentHealth)
            {
                healthDamageTaken = _currentHealth;
            }
            return healthDamageTaken;
        }
        /// <summary>
        /// Positive armour gives a reduction of 0.06a / (1 + 0.06a), which never reaches 100%: 3
        /// gives 15.25% and 10 gives 37.5%. Negative armour gives a negative value, so damage
        /// rises: -2 gives −(1 − 0.94²) ≈ −0.116, or 11.6% more damage.
        /// </summary>
        public float GetOverallDamageReductionFromArmour()
        {
            float armourPoints = _armour + _armourExtra + _armourReduction;
            if (armourPoints >= 0)
                return (armourPoints * .06f) / (1 + .06f * armourPoints);
            return (float)-(1 - Math.Pow(0.94, -armourPoints));
        }

        /// <summary>
        /// Falls back to `Vector3.up` when there is no health bar holder.
        /// </summary>
        public Vector3 GetHealthBarPosition()
        {
            if (_healtBarHolderObject)
                return _healtBarHolderObject.transform.position;
            return Vector3.up;
        }
        public Vector3 GetHeadPosition()
        {
            // Uses half the capsule height + 0.4 as a world height, ignoring the unit's own y. A
            // height of 2 gives 1.4. Dead units or units without a capsule use 1.6.
            if (IsAlive(gameObject) && gameObject.GetComponent<CapsuleCollider>())
            {
                return new Vector3(transform.position.x, gameObject.GetComponent<CapsuleCollider>().height
                    / 2.0f + 0.4f, transform.position.z);
            }
            else
            {
                return new Vector3(transform.position.x, 1.6f, transform.position.z);
            }
        }

        /// <summary>
        /// The last child is the avatar when there is no `Animator`, matching the lookup in
        /// `Start`.
        /// </summary>
        public GameObject GetAvatar()
        {
            if (_animator != null)
                return _animator.gameObject;
            return gameObject.transform.GetChild(gameObject.transform.childCount - 1).gameObject;
        }

        /// <summary>
        /// Damage multiplier by this unit's armour type against the incoming attack type. Any
        /// combination not listed stays at 1.0. For example, Pierce against UnArmour gives 1.3.
        /// </summary>
        protected float GetDamageFromEnemyAttackType(AttackType attkType)
        {
            //Light-armoured
            float typeExposure = 1.0f;
            {
                if (_armourType == ArmourType.UnArmour)
                {
                    if (attkType == AttackType.Pierce)
                    {
                        typeExposure = 1.3f;//exposed
                    }
                    else if (attkType == AttackType.Normal)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                    else if (attkType == AttackType.Magic)
                    {
                        typeExposure = 1.1f;//slightlyexposed
                    }
                    else if (attkType == AttackType.Siege)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                }
                //Medium-armoured
                else if (_armourType == ArmourType.Medium)
                {
                    if (attkType == AttackType.Pierce)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                    else if (attkType == AttackType.Normal)
                    {
                        typeExposure = 1.25f;//exposed
                    }
                    else if (attkType == AttackType.Magic)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                    else if (attkType == AttackType.Siege)
                    {
                        typeExposure = 0.8f;//resistance
                    }
                }
                //Heavy-armoured
                else if (_armourType == ArmourType.Heavy)
                {
                    if (attkType == AttackType.Pierce)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                    else if (attkType == AttackType.Normal)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                    else if (attkType == AttackType.Magic)
                    {
                        typeExposure = 1.3f;//exposed
                    }
                    else if (attkType == AttackType.Siege)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                }
                //Fortified-armoured
                else if (_armourType == ArmourType.Fortified)
                {
                    if (attkType == AttackType.Pierce)
                    {
                        typeExposure = 0.75f;//resistance
                    }
                    else if (attkType == AttackType.Normal)
                    {
                        typeExposure = 0.9f;//resistance
                    }
                    else if (attkType == AttackType.Magic)
                    {
                        typeExposure = 0.75f;//resistance
                    }
                    else if (attkType == AttackType.Siege)
                    {
                        typeExposure = 1.25f;//exposed
                    }
                }
            }
            return typeExposure;
        }
        /// <summary>
        /// Null, destroyed, inactive, lacking a unit script, or at zero health or less all count as
        /// dead, so pooled inactive units are never targeted.
        /// </summary>
        public static bool IsDead(GameObject go)
        {
            return go == null || go.activeInHierarchy == false || go.activeSelf == false //the last 2 check actually redudant
            || go.GetComponent<GameBaseUnitScript>() == null || (go.GetComponent<GameBaseUnitScript>() != null && go.GetComponent<GameBaseUnitScript>()._currentHealth <= 0);
        }
        public static bool IsAlive(GameObject go)
        {
            return !IsDead(go);
        }
        public bool IsDead()
        {
            return IsDead(gameObject);
        }
        public bool IdAlive()
        {
            return !IsDead();
        }


        /// <summary>
        /// Flips the indicator colour on each call, magenta then yellow, while showing attacks.
        /// </summary>
        private void debugGameStatus()
        {
            if (_healtIndicatorObject != null && _debug == DebugMode.ShowAttack)
            {
                if (_switchIndForDebug)
                {
                    _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.magenta;
                    _switchIndForDebug = !_switchIndForDebug;
                }
                else
                {
                    _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.yellow;
                    _switchIndForDebug = !_switchIndForDebug;
                }
            }
            else if (_healtIndicatorObject != null && _debug == DebugMode.None)
            {
                if (_switchIndForDebug)
                {
                    _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.red;
                    _switchIndForDebug = !_switchIndForDebug;
                }
                else
                {
                    _healtIndicatorObject.GetComponent<Renderer>().material.color = Color.yellow;
                    _switchIndForDebug = !_switchIndForDebug;
                }
            }
        }
        float degreeInRad;
        float rad;
        Vector3 centreTargetPosition;
        Vector3 rotatePosition;
        Vector3 magnitude;
        private void MoveObjectInCircle(GameObject centreObject, GameObject roateObject)
        {
            rad = Vector3.Distance(roateObject.transform.position, centreObject.transform.position);
            centreTargetPosition = centreObject.transform.position;
            rotatePosition = transform.position;
            magnitude = roateObject.transform.position - centreObject.transform.position;//get the direction from centre taeget to a new objective
            float absZ = Mathf.Abs(magnitude.z);
            degreeInRad = (float)Math.Asin(absZ / rad);
            if (magnitude.x < 0 && magnitude.z > 0)
            {
                degreeInRad = Mathf.PI - degreeInRad;
            }
            else if (magnitude.x < 0 && magnitude.z < 0)
            {
                degreeInRad = degreeInRad + Mathf.PI;
            }
            else if (magnitude.x > 0 && magnitude.z < 0)
            {
                degreeInRad = 2 * Mathf.PI - degreeInRad;
            }
            degreeInRad += Time.deltaTime / 2.0f;
            transform.position = new Vector3(centreTargetPosition.x + Mathf.Cos(degreeInRad) * rad, centreTargetPosition.y, centreTargetPosition.z + Mathf.Sin(degreeInRad) * rad);
            Vector3 forLookAtFace = centreObject.transform.position;
            forLookAtFace.y = 1.0f;
            transform.LookAt(forLookAtFace);
            rotatePosition = transform.position;
        }

        /// <summary>
        /// Forwards to each ability so it removes its own external particles.
        /// </summary>
        public void DestroyExternalSpellParticles()
        {
            if (_spellManager)
                foreach (var bAbility in _spellManager._spells)
                {
                    bAbility.DestroyExternalParticles();
                }
        }
        #endregion Public/Protected Method
    }
}
