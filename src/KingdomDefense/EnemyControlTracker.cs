/*
 * Turns clicks and taps during play into unit orders and keeps on-ground markers on the current
 * selections. A press on a creep in the king's attack list retargets the king; a press on a player
 * unit selects it, a held press on terrain moves it, and a held press on a creep focuses it and up
 * to three nearby units on that creep. Mouse down arms a hold flag, Update adds frame time to its
 * timer, and mouse up clears both, so an order fires only when a press lasts past 0.3 seconds.
 * Start must run first, since it creates the markers Update uses.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


namespace KingdomDefense
{
    public class EnemyControlTracker : MonoBehaviour
    {
        /// <summary>
        /// Creep the king is made to attack; set only in ControlKing, from a creep already in the
        /// king's attack list.
        /// </summary>
        public GameObject _targetEnemyForKing;
        public GameObject _targetEnemyForKingUITracker;
        public GameObject _testUITracker;

        /// <summary>
        /// Creep chosen for the selected player unit; cleared when a move order is issued and
        /// refilled from the unit's closest attacking enemy after it dies while the unit still
        /// attacks.
        /// </summary>
        public GameObject _targetEnemyForUnitPlayer;
        public GameObject _targetEnemyForUnitPlayerUITracker;
        /// <summary>
        /// Player unit picked by the last unit click; terrain and creep presses give their orders
        /// to it.
        /// </summary>
        public GameObject _targetPlayerUnit;
        public GameObject _targetPlayerUnitUITracker;
        public GameManager _gameManager;
        public bool _drag;
        /// <summary>
        /// Pool of focus-attack markers filled in Start; its size caps a focus attack at Count - 1
        /// nearby units plus the selected one.
        /// </summary>
        public List<GameObject> _diplayPlayerUnitsFocusAttackParitcleSystemObject = new List<GameObject>();

        public GameObject _selectedMovePlayerUnitTrackerInGameMode;
        public GameObject _NoMoveErrorSign;
        public GameObject _moveToNewPosistionParticleSystemGameObject;
        public GameObject _CursorSelectCreepFocusAttackParticleSystemObject;

        /// <summary>
        /// Latest delayed retarget coroutine, kept so a creep press can stop it before it
        /// overwrites the new choice.
        /// </summary>
        IEnumerator _selectEnemyForPlayerUnitRoutine = null;
        /// <summary>
        /// Seconds the current press has been held; compared with the 0.3 second limits below and
        /// reset on release.
        /// </summary>
        public float _pressedDownCountForPlayerUnit = 0;
        public float _pressedDownCountForCreepUnit = 0;
        public const float PRESSCOUNTDOWN_FOR_PLAYER = 0.3f;
        public const float PRESSCOUNTDOWN_FOR_CREEP = 0.3f;
        /// <summary>
        /// Seconds the current enemy target has been followed; reset to 0 on each new choice.
        /// </summary>
        public float _timerCountDown = 0.0f;
        /// <summary>
        /// Terrain point hit at mouse down; the move order or the error sign uses it once the hold
        /// completes.
        /// </summary>
        public Vector3 _selectedMovingPoint = Vector3.zero;
        public bool _isMouseDownWithSelectedPlayerUnit;
        public bool _hasLockedDownSelectedPlayerUnit;
        public bool _isMouseDownWithSelectedCeepUnit;
        public IEnumerator _selectMovePlayerLockdownDelegate = null;

        /// <summary>
        /// Two sources let a voice clip and an effect clip play at once.
        /// </summary>
        AudioSource _audioSource;
        AudioSource _audioSourceSpecialEffect;

        AudioClip _clipPlayerUnitMove;
        AudioClip _clipPlayerUnitMoveSpecialEffect;
        AudioClip _clipFocusAttack;
        AudioClip _clipFocusAttackSpecialEffect;

        // Use this for initialization
        void Start()
        {
            // Each marker is created once from Resources and hidden; Update only moves, shows and
            // hides these instances.
            _targetEnemyForKingUITracker = (GameObject)Instantiate(Resources.Load("EnemyUnitTrackerInGameModeForKing"));
            _targetEnemyForKingUITracker.SetActive(false);

            _targetEnemyForUnitPlayerUITracker = (GameObject)Instantiate(Resources.Load("EnemyUnitTrackerInGameMode"));
            _targetEnemyForUnitPlayerUITracker.SetActive(false);

            _targetPlayerUnitUITracker = (GameObject)Instantiate(Resources.Load("PlayerUnitTrackerInGameMode"));
            _targetPlayerUnitUITracker.SetActive(false);

            _selectedMovePlayerUnitTrackerInGameMode = (GameObject)Instantiate(Resources.Load("SelectMovePlayerUnitTrackerInGameMode"));
            _selectedMovePlayerUnitTrackerInGameMode.SetActive(false);

            _NoMoveErrorSign = (GameObject)Instantiate(Resources.Load("NoMoveErrorSign"));
            _NoMoveErrorSign.SetActive(false);

            // These particle objects stay active; Update restarts their ParticleSystem at a new
            // spot instead of toggling them.
            _moveToNewPosistionParticleSystemGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/CursorMovePosition2"));
            _CursorSelectCreepFocusAttackParticleSystemObject = (GameObject)Instantiate(Resources.Load("SpellParticles/CursorSelectCreepFocusAttack"));


            // Four focus markers, so one focus attack can mark at most four units.
            for (int i = 0; i < 4; i++)
            {
                _diplayPlayerUnitsFocusAttackParitcleSystemObject.Add((GameObject)Instantiate(Resources.Load("FocusAttackEnemyUnitTrackerInGameMode")));
                _diplayPlayerUnitsFocusAttackParitcleSystemObject[i].SetActive(false);
            }

            _audioSource = this.gameObject.AddComponent<AudioSource>();
            _clipFocusAttack = (AudioClip)Resources.Load("Audio/tysonAttack", typeof(AudioClip));
            _clipPlayerUnitMove = (AudioClip)Resources.Load("Audio/charlie yes sir", typeof(AudioClip));
            // Unity priority runs from 0 (highest) to 256 (lowest), so 128 is midway.
            _audioSource.priority = 128;

            _audioSourceSpecialEffect = this.gameObject.AddComponent<AudioSource>();            
            _audioSourceSpecialEffect.priority = 128;
            _clipPlayerUnitMoveSpecialEffect = (AudioClip)Resources.Load("Audio/button-11", typeof(AudioClip));
            _clipFocusAttackSpecialEffect = (AudioClip)Resources.Load("Audio/sfx_chrono_latency", typeof(AudioClip));            
        }

        // Update is called once per frame
        void Update()
        {
            // Outside play, a selected unit and enemy target that are still alive are dropped; the
            // marker code further down still runs in every mode.
            if (_gameManager._gameStatusMode != GameStatusMode.InGame)
            {
                if (_targetPlayerUnit && !GameBaseUnitScript.IsDead(_targetPlayerUnit))
                    _targetPlayerUnit = null;

                if (_targetEnemyForUnitPlayer && !GameBaseUnitScript.IsDead(_targetEnemyForUnitPlayer))
                    _targetEnemyForUnitPlayer = null;
            }

            // ControlKing runs in every mode and hides the king's marker itself when play is off
            // or the king is not attacking.
            ControlKing();
            if (_gameManager._gameStatusMode == GameStatusMode.InGame)
            {
                if (_isMouseDownWithSelectedPlayerUnit)
                {
                    _pressedDownCountForPlayerUnit += Time.deltaTime;
                }

                // A touch that moves restarts the hold timer, so a drag never counts as a long
                // press; only a still hold gives a move order.
                if (_isMouseDownWithSelectedPlayerUnit && Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);

                    // Handle finger movements based on TouchPhase
                    if (touch.phase == TouchPhase.Moved)
                    {
                        _pressedDownCountForPlayerUnit = 0;
                    }
                }

                // At 60 frames per second about 18 to 19 held frames pass 0.3 seconds; the flag is
                // cleared at once so one hold gives one order.
                if (_pressedDownCountForPlayerUnit > PRESSCOUNTDOWN_FOR_PLAYER)
                {
                    _pressedDownCountForPlayerUnit = 0;
                    _isMouseDownWithSelectedPlayerUnit = false;
                    // Moves are allowed only inside x from -10 to 10 and z from -15 to 25; a point
                    // at (12, 0, 5) shows the error sign instead.
                    if (_selectedMovingPoint.x <= 10f && _selectedMovingPoint.x >= -10f
                       && _selectedMovingPoint.z <= 25f && _selectedMovingPoint.z >= -15f)
                    {

                        // Stopping before switching the clip restarts the voice even if it is
                        // already playing.
                        _audioSource.Stop();
                        _audioSource.clip = _clipPlayerUnitMove;
                        _audioSource.volume = 0.15f;
                        _audioSource.Play();

                        _audioSourceSpecialEffect.Stop();
                        _audioSourceSpecialEffect.clip = _clipPlayerUnitMoveSpecialEffect;
                        _audioSourceSpecialEffect.volume = 0.65f;
                        _audioSourceSpecialEffect.Play();
                        

                        // The unit takes the order: its count restarts, it is flagged as user
                        // controlled, its enemy target is dropped, and its destination keeps the
                        // unit's own height so only x and z change.
                        var targetPlayerUnitScript = _targetPlayerUnit.GetComponent<PlayerUnitScript>();
                        targetPlayerUnitScript._userAllowTimeTonControlCount = 0;
                        targetPlayerUnitScript._userControlThisUnit = true;
                        _targetEnemyForUnitPlayer = null;
                        targetPlayerUnitScript._userClickPosition = new Vector3(_selectedMovingPoint.x,
                             _targetPlayerUnit.transform.position.y, _selectedMovingPoint.z);

                        // Stop, move, then Play(true) restarts the effect and its children at the
                        // destination, drawn at height 1.
                        _moveToNewPosistionParticleSystemGameObject.GetComponent<ParticleSystem>().Stop();
                        _moveToNewPosistionParticleSystemGameObject.transform.position =
                            new Vector3(_selectedMovingPoint.x, 1.0f, _selectedMovingPoint.z);
                        _moveToNewPosistionParticleSystemGameObject.GetComponent<ParticleSystem>().Play(true);
                    }
                    else
                    {
                        _NoMoveErrorSign.transform.position = _selectedMovingPoint;
                        _NoMoveErrorSign.SetActive(true);
                        // The hiding action is handed to GameManager.GenericMethodVoidCallDelay
                        // with a delay argument of 1.0 and started as a coroutine on this
                        // component.
                        Action waitFor1SecondDestroyAction = () =>
                        {
                            _NoMoveErrorSign.SetActive(false);
                        };
                        StartCoroutine(GameManager.GenericMethodVoidCallDelay(1.0f, waitFor1SecondDestroyAction));
                    }
                }

                if (Input.GetMouseButtonDown(0))
                {
                    Vector3 screenPosition = Input.mousePosition;
                    Vector3 worldPosition = GameManager.S_CurrentCamera.ScreenToWorldPoint(screenPosition);

                    RaycastHit myhit = new RaycastHit();
                    #region Raycast
                    //step 1: Generate a ray
                    Ray ray = new Ray();
                    //step 2: specify a length (float)
                    //Step 3: generate a layer mask
                    int layerMask = (1 << 8 | 1 << 9 | 1 << 10);

                    ray = GameManager.S_CurrentCamera.ScreenPointToRay(Input.mousePosition);

                    #endregion

                    //Physics.Raycast(ray,out point ofa collision, distance (if we dont want this to be infinite,
                    // game object to be ignored).
                    if (Physics.Raycast(ray, out myhit, 1000, layerMask))
                    {
                        var targetTransform = myhit.collider.gameObject;
                        if (myhit.collider.gameObject.tag == "Terrain")
                        {
                            // A move is armed only with a living selected unit and no living creep
                            // within about 1.55 units of the point (squared distance under 2.4); a
                            // creep 1.5 units away, squared 2.25, blocks it.
                            if (GameBaseUnitScript.IsAlive(_targetPlayerUnit) && !_gameManager._CreepLevelUnits.Any(x => GameBaseUnitScript.IsAlive(x) && ((x.transform.position - myhit.point).sqrMagnitude < 2.4)))
                            {
                                _isMouseDownWithSelectedPlayerUnit = true;
                                _selectedMovingPoint = myhit.point;

                            }
                        }
                        else if (targetTransform && targetTransform.tag == "Creep" && _targetPlayerUnit && !GameBaseUnitScript.IsDead(_targetPlayerUnit))
                        {
                            // A creep press needs a living selected unit; it arms the creep hold,
                            // stops any user-ordered move and cancels a pending retarget.
                            _isMouseDownWithSelectedCeepUnit = true;

                            if (GameBaseUnitScript.IsAlive(_targetPlayerUnit))
                            {
                                var targetPlayerUnitScript = _targetPlayerUnit.GetComponent<PlayerUnitScript>();
                                if (targetPlayerUnitScript._userControlThisUnit)
                                {
                                    targetPlayerUnitScript.InterruptUserControlThisUnit();
                                }
                            }

                            var targetPlayerUnitGameBaseUnitScript = _targetPlayerUnit.GetComponent<GameBaseUnitScript>();
                            if (_selectEnemyForPlayerUnitRoutine != null)
                            {
                                StopCoroutine(_selectEnemyForPlayerUnitRoutine);
                                _selectEnemyForPlayerUnitRoutine = null;
                            }


                            // The creep becomes the unit's target only if it is new, alive and
                            // already in the unit's attack list; otherwise the hold still arms and
                            // later acts on the current target.
                            if (targetTransform && targetTransform.tag == "Creep"
                                && targetTransform != _targetEnemyForUnitPlayer
                                 && GameBaseUnitScript.IsAlive(targetTransform)
                                  && _targetPlayerUnit.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Contains(targetTransform))
                            {
                                _timerCountDown = 0;
                                _targetEnemyForUnitPlayer = targetTransform;
                                if (!GameBaseUnitScript.IsDead(_targetPlayerUnit))
                                {
                                    targetPlayerUnitGameBaseUnitScript._closestAttackingEnemy = _targetEnemyForUnitPlayer;
                                }
                            }
                        }
                        else if (targetTransform && targetTransform.tag == "Player")
                        {
                            // Selecting a unit cancels any pending move hold and stops the
                            // previous unit's user-ordered move.
                            _isMouseDownWithSelectedPlayerUnit = false;
                            _pressedDownCountForPlayerUnit = 0;

                            if (GameBaseUnitScript.IsAlive(_targetPlayerUnit))
                            {
                                var targetPlayerUnitScript = _targetPlayerUnit.GetComponent<PlayerUnitScript>();
                                if (targetPlayerUnitScript._userControlThisUnit)
                                {
                                    targetPlayerUnitScript.InterruptUserControlThisUnit();
                                }
                            }

                            // Clicking the selected unit again picks another living unit within 1
                            // unit of it, so stacked units can be reached; with none nearby the
                            // selection stays.
                            if ((targetTransform == _targetPlayerUnit))
                            {
                                var newTargetTransform = (from x in _gameManager._playerUnits
                                                          where !GameBaseUnitScript.IsDead(x) && x != _targetPlayerUnit
                                                              && (x.transform.position - _targetPlayerUnit.transform.position).sqrMagnitude < 1
                                                          select x).FirstOrDefault();

                                if (newTargetTransform)
                                {
                                    targetTransform = newTargetTransform;
                                }
                            }

                            _timerCountDown = 0;
                            _targetPlayerUnit = targetTransform;

                            // The enemy marker block further down turns it back on in the same
                            // frame if the enemy target is still alive.
                            if (_targetEnemyForUnitPlayerUITracker.activeInHierarchy)
                            {
                                _targetEnemyForUnitPlayerUITracker.SetActive(false);
                            }
                        }
                    }
                }

                if (_isMouseDownWithSelectedCeepUnit)
                {
                    _pressedDownCountForCreepUnit += Time.deltaTime;
                }

                // After a 0.3 second hold the creep target is spread to the selected unit and to
                // up to Count - 1 other living units that already have it in their attack list,
                // nearest first.
                if (_pressedDownCountForCreepUnit > PRESSCOUNTDOWN_FOR_CREEP)
                {
                    _isMouseDownWithSelectedCeepUnit = false;
                    _pressedDownCountForCreepUnit = 0;
                    if (GameBaseUnitScript.IsAlive(_targetEnemyForUnitPlayer))
                    {
                        // Example: with four markers and six eligible units, the three nearest are
                        // taken and the selected unit is appended, giving four; the selected unit
                        // is added even without the creep in its list.
                        var selectedPlayerUnits = (from x in _gameManager._playerUnits
                                                   where !GameBaseUnitScript.IsDead(x) && x != _targetPlayerUnit && x.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Contains(_targetEnemyForUnitPlayer)
                                                   orderby (x.transform.position - _targetEnemyForUnitPlayer.transform.position).sqrMagnitude ascending
                                                   select x).Take(_diplayPlayerUnitsFocusAttackParitcleSystemObject.Count - 1).ToList();
                        selectedPlayerUnits.Add(_targetPlayerUnit);
                        
                        // The cursor effect plays one unit above the creep.
                        _CursorSelectCreepFocusAttackParticleSystemObject.transform.position = _targetEnemyForUnitPlayer.transform.position + Vector3.up;
                        _CursorSelectCreepFocusAttackParticleSystemObject.GetComponent<ParticleSystem>().Play();

                        _audioSource.Stop();
                        _audioSource.clip  = _clipFocusAttack;
                        _audioSource.volume = 0.16f;
                        _audioSource.Play();

                        _audioSourceSpecialEffect.Stop();
                        _audioSourceSpecialEffect.clip = _clipFocusAttackSpecialEffect;
                        _audioSourceSpecialEffect.volume = 1.0f;
                        _audioSourceSpecialEffect.Play();
                        
                        Action<GameObject> hideParticleSystem = (o) => { o.SetActive(false); };
                        for (int i = 0; i < selectedPlayerUnits.Count; i++)
                        {
                            var playerUnit = selectedPlayerUnits[i];
                            playerUnit.GetComponent<GameBaseUnitScript>()._closestAttackingEnemy = _targetEnemyForUnitPlayer;
                            // Each marker keeps its own height, takes the unit's x and z, and is
                            // handed with 1.4 and the hiding action to the delay helper.
                            _diplayPlayerUnitsFocusAttackParitcleSystemObject[i].transform.position = new Vector3(
                                playerUnit.transform.position.x,
                                _diplayPlayerUnitsFocusAttackParitcleSystemObject[i].transform.position.y,
                                playerUnit.transform.position.z);
                            _diplayPlayerUnitsFocusAttackParitcleSystemObject[i].SetActive(true);
                            StartCoroutine(GameManager.GenericMethodVoidCallDelay(1.4f, hideParticleSystem, _diplayPlayerUnitsFocusAttackParitcleSystemObject[i]));
                        }
                    }
                }

                // Releasing clears both holds, so a press shorter than 0.3 seconds leaves only the
                // selection made at mouse down.
                if (Input.GetMouseButtonUp(0))
                {
                    _pressedDownCountForPlayerUnit = 0;
                    _isMouseDownWithSelectedPlayerUnit = false;
                    _pressedDownCountForCreepUnit = 0;
                    _isMouseDownWithSelectedCeepUnit = false;
                }

            }

            // Runs in every mode: the enemy marker follows the target in x and z at its own height
            // and is sized to the target's capsule.
            if (_targetEnemyForUnitPlayer && !GameBaseUnitScript.IsDead(_targetEnemyForUnitPlayer))
            {
                if (!_targetEnemyForUnitPlayerUITracker.activeInHierarchy)
                {
                    _targetEnemyForUnitPlayerUITracker.SetActive(true);
                }

                _timerCountDown += Time.deltaTime;

                _targetEnemyForUnitPlayerUITracker.transform.position = new Vector3(_targetEnemyForUnitPlayer.transform.position.x,
                    _targetEnemyForUnitPlayerUITracker.transform.position.y, _targetEnemyForUnitPlayer.transform.position.z);
                SetTrackerSize(_targetEnemyForUnitPlayerUITracker, _targetEnemyForUnitPlayer);
            }
            else
            {
                // With no living enemy target both the enemy marker and the move marker are
                // hidden.
                if (_targetEnemyForUnitPlayerUITracker.activeInHierarchy)
                {
                    _targetEnemyForUnitPlayerUITracker.SetActive(false);
                }

                if (_selectedMovePlayerUnitTrackerInGameMode.activeInHierarchy)
                {
                    _selectedMovePlayerUnitTrackerInGameMode.SetActive(false);
                }
            }

            if (_targetPlayerUnit && !GameBaseUnitScript.IsDead(_targetPlayerUnit))
            {
                if (!_targetPlayerUnitUITracker.activeInHierarchy)
                {
                    _targetPlayerUnitUITracker.SetActive(true);
                }

                var pScript = _targetPlayerUnit.GetComponent<GameBaseUnitScript>();
                // The move marker shows only while the unit carries out a user order.
                if (pScript._userControlThisUnit)
                {
                    _selectedMovePlayerUnitTrackerInGameMode.SetActive(true);
                    _selectedMovePlayerUnitTrackerInGameMode.transform.position = new Vector3(_targetPlayerUnit.transform.position.x,
                       _targetPlayerUnitUITracker.transform.position.y, _targetPlayerUnit.transform.position.z);
                }
                else
                {
                    if (_selectedMovePlayerUnitTrackerInGameMode.activeSelf)
                    {
                        _selectedMovePlayerUnitTrackerInGameMode.SetActive(false);
                    }
                }

                _targetPlayerUnitUITracker.transform.position = new Vector3(_targetPlayerUnit.transform.position.x,
                  _targetPlayerUnitUITracker.transform.position.y, _targetPlayerUnit.transform.position.z);

                // The unit marker's first child is sized to the unit's attack radius rather than
                // its body.
                SetTrackerSize(_targetPlayerUnitUITracker.transform.GetChild(0).gameObject, _targetPlayerUnit, true);

                // When the enemy target has died while the unit still attacks, a retarget to the
                // unit's closest attacking enemy is scheduled after half its attack interval; 1.2
                // seconds per hit gives 0.6.
                if (GameBaseUnitScript.IsDead(_targetEnemyForUnitPlayer) && _targetPlayerUnit.GetComponent<GameBaseUnitScript>()._isAttacking)
                {
                    float waitToSelectNewTargetEnemySecond = _targetPlayerUnit.GetComponent<GameBaseUnitScript>().GetOverAllAttackSpeedInSecondPerHit() * 0.5f;

                    Action selectEnemyForPlayerUnitAction = () =>
                    {
                        if (GameBaseUnitScript.IsAlive(_targetPlayerUnit))
                        {
                            _targetEnemyForUnitPlayer = _targetPlayerUnit.GetComponent<GameBaseUnitScript>()._closestAttackingEnemy;
                        }
                    };

                    // The field keeps this routine so a later creep press can stop it.
                    _selectEnemyForPlayerUnitRoutine = GameManager.GenericMethodVoidCallDelay(waitToSelectNewTargetEnemySecond, selectEnemyForPlayerUnitAction);
                    StartCoroutine(_selectEnemyForPlayerUnitRoutine);
                }

            }
            else
            {
                // With no living selected unit both unit markers are hidden.
                HideTrackerForUnits();
            }

        }

        /// <summary>
        /// Retargets the king on a click while play is on and the king is attacking, and keeps the
        /// king's marker on its target; at all other times the marker is hidden.
        /// </summary>
        void ControlKing()
        {
            if (_gameManager._gameStatusMode == GameStatusMode.InGame && _gameManager._player.GetKingScript()._isAttacking)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit myhit = new RaycastHit();
                    #region Raycast
                    //step 1: Generate a ray
                    Ray ray = new Ray();
                    //step 2: specify a length (float)
                    //Step 3: generate a layer mask
                    int layerMask = (1 << 10);

                    ray = GameManager.S_CurrentCamera.ScreenPointToRay(Input.mousePosition);

                    #endregion

                    //Physics.Raycast(ray,out point ofa collision, distance (if we dont want this to be infinite,
                    // game object to be ignored).
                    if (Physics.Raycast(ray, out myhit, 1000, layerMask))
                    {
  
                        var targetTransform = myhit.collider.gameObject;
                        // Hitting the selected player unit instead picks another living creep from
                        // the king's attack list within about 1.41 units (squared distance under
                        // 2) of the king's current target.
                        if (targetTransform == _targetPlayerUnit)
                        {
                            targetTransform = (from x in _gameManager._player.GetKingScript()._attackingEnemyList
                                               where !GameBaseUnitScript.IsDead(x) && x != _targetEnemyForKing
                                                   && (x.transform.position - _targetEnemyForKing.transform.position).sqrMagnitude < 2
                                               select x).FirstOrDefault();
                        }

                        // A creep is accepted only if alive and already in the king's attack list,
                        // and it is written both here and to the king's closest attacking enemy.
                        if (targetTransform && targetTransform.tag == "Creep" && targetTransform != _targetPlayerUnit
                            && GameBaseUnitScript.IsAlive(targetTransform) && _gameManager._player.GetKingScript()._attackingEnemyList.Contains(targetTransform))
                        {

                            _targetEnemyForKing = targetTransform;
                            _gameManager._player.GetKingScript()._closestAttackingEnemy = targetTransform;
                        }
                    }
                }

                // The marker follows the king's target in x and z at its own height while that
                // target is not dead.
                if (!GameBaseUnitScript.IsDead(_targetEnemyForKing))
                {
                    if (!_targetEnemyForKingUITracker.activeInHierarchy)
                    {
                        _targetEnemyForKingUITracker.SetActive(true);
                    }

                    _targetEnemyForKingUITracker.transform.position = new Vector3(_targetEnemyForKing.transform.position.x,
                        _targetEnemyForKingUITracker.transform.position.y, _targetEnemyForKing.transform.position.z);
                    SetTrackerSize(_targetEnemyForKingUITracker, _targetEnemyForKing);
                }
                else
                {
                    if (_targetEnemyForKingUITracker.activeInHierarchy)
                    {
                        _targetEnemyForKingUITracker.SetActive(false);
                    }
                }
            }
            else
            {
                if (_targetEnemyForKingUITracker.activeInHierarchy)
                {
                    _targetEnemyForKingUITracker.SetActive(false);
                }

            }
        }

        /// <summary>
        /// Hides both unit markers; checking first avoids calling SetActive on an already hidden
        /// object.
        /// </summary>
        void HideTrackerForUnits()
        {
            if (_targetPlayerUnitUITracker.activeInHierarchy)
            {
                _targetPlayerUnitUITracker.SetActive(false);
            }

            if (_targetEnemyForUnitPlayerUITracker.activeInHierarchy)
            {
                _targetEnemyForUnitPlayerUITracker.SetActive(false);
            }
        }
        /// <summary>
        /// Scales a marker in x and z only, keeping its y; returns at once if either object is
        /// missing or destroyed, and leaves the scale alone when the unit lacks the needed
        /// component.
        /// </summary>
        public static void SetTrackerSize(GameObject targetUITracker, GameObject targetUnit, bool isSetToAttackRadius = false)
        {

            if (!targetUnit || !targetUITracker) { return; }

            if (isSetToAttackRadius)
            {
                var attackSensorGameBaseUnitScript = targetUnit.transform.GetComponent<GameBaseUnitScript>();
                if (attackSensorGameBaseUnitScript)
                {
                    // Attack-radius mode is unclamped: radius 3 gives (3 + 0.75) * 2 = 7.5.
                    float scaleForAttackRadius = (attackSensorGameBaseUnitScript._attackSensorRadius + 0.75f) * 2f;
                    // Units whose names start with either prefix below get a fixed 5 in both
                    // modes.
                    if (targetUnit.name.StartsWith("WarLordBruce"))
                    {
                        scaleForAttackRadius = 5f;
                    }
                    else if (targetUnit.name.StartsWith("29_SpaceCraft"))
                    {
                        scaleForAttackRadius = 5f;
                    }

                    targetUITracker.transform.localScale = new Vector3(scaleForAttackRadius, targetUITracker.transform.localScale.y, scaleForAttackRadius);
                }
            }
            else
            {
                var capsuleColider = targetUnit.GetComponent<CapsuleCollider>();
                if (capsuleColider)
                {
                    // Body mode is clamped to 2..5: radius 0.5 gives 1.5, raised to 2; radius 1
                    // gives 2.5; radius 3 gives 6.5, lowered to 5.
                    float scale = capsuleColider.radius * 2.0f + 0.5f;
                    scale = Mathf.Clamp(scale, 2f, 5f);

                    if (targetUnit.name.StartsWith("WarLordBruce"))
                    {
                        scale = 5.0f;
                    }
                    else if (targetUnit.name.StartsWith("29_SpaceCraft"))
                    {
                        scale = 5f;
                    }

                    targetUITracker.transform.localScale = new Vector3(scale, targetUITracker.transform.localScale.y, scale);
                }
            }

        }
    }
}
