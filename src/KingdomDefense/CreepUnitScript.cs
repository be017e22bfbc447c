/*
 * Drives an enemy creep unit that marches toward z = -34 and fights what its sensor picks up.
 * Start faces the point (0, 0, -34) and starts the march. While the unit is in its default state,
 * each OnUpdateEvent keeps it moving with random speed changes. When an enemy-tagged collider
 * enters the sensor, the unit leaves that state and closes in. OnEndAttackEvent decides whether it
 * returns to marching. On death it raises ReceivedGoldEvent with BountyValue, stops its effects
 * and physics, and plays the death clip.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace KingdomDefense
{
	public class CreepUnitScript : GameBaseUnitScript
	{
		public float _gameTimeCount;
		public delegate void ReceivedGoldDelegate (double gold);
		public event ReceivedGoldDelegate ReceivedGoldEvent;
		/// <summary>
		/// Set after the bounty is paid, so ReceivedGoldEvent fires at most once for this unit.
		/// </summary>
		private bool _raiseGoldEvent;
		public double BountyValue;
		public int TotalCreeps;

		private Vector3 NextSearchPos;
		[HideInInspector]
		public bool _allowUseMoveTowardInsteadOfNavAgent;
		protected float freezeTime;
		public bool _allowNavSplit;
		public float _allowNavSplitTime;
		protected bool _pause;
		/// <summary>
		/// Baseline speed that every temporary speed change restores after its delay; Start
		/// replaces it with _moveSpeed.
		/// </summary>
		protected float _originalMoveSpeed = 2f;

		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Start ()
		{
			_animator = GetComponent<Animator> ();
			_nav = GetComponent<NavMeshAgent> ();

			if (!name.StartsWith ("WarLordBruce")) {
				// Units whose name does not start with "WarLordBruce" get a 3 second countdown,
				// which SearchAndAttack adds to its delay before switching to MoveTowards.
				_disabledCountDown = 3f;
			}


			
			base.Start ();
			// SearchAndAttack reads _gameManager, so SetCreepAIData must run before Start.
			SearchAndAttack ();
			transform.LookAt (new Vector3 (0, 0, -34));

			_originalMoveSpeed = _moveSpeed;
		}

		public void  SetCreepAIData (GameManager gManager)
		{
			_gameManager = gManager;
			_noAttackWithEnemySensorTimeNavAgenCountDown_1stOption = MOVE_TIME_NAVAGENT_1stOption;
		}
		
		
		
		public override void OnTriggerEnter_EnemySensor (Collider collid)
		{

				// Only the first enemy seen while marching ends the default state and picks a
				// circling direction, down or up, from a 1..100 roll split at 50.
				if (collid.gameObject.tag == _enemyTag && _defaultStatePosition == true) {
					_attackDeltaTime = 2f;
					if (_animator && _animator.GetBool ("IsIdle")) {
						_animator.SetBool ("IsIdle", false);
					}
					int myRandom = GameBaseUnitScript.S_myRandom.Next (1, 101);
					if (myRandom <= 50) {
						
						_moveInCircleDirection = Vector3.down;
					} else {
						_moveInCircleDirection = Vector3.up;
					}
				
					if (_defaultStatePosition == true)
						_defaultStatePosition = false;
				}
				
				// Each enemy entry is added, without duplicates and only if active, to this unit's
				// sensor list and to the static list shared by all units. The circling timer is
				// then reset to 4 and the unit heads for the closest enemy.
				if (collid.gameObject.tag == _enemyTag) {
					if (!_enemyObjectSensorList.Contains (collid.gameObject) && collid.gameObject.activeSelf) {
						_enemyObjectSensorList.Add (collid.gameObject);
					}
					_moveInCircleTimeCount = 4f;
					
					if (!GameBaseUnitScript._aiTargetedEnemyList.Contains (collid.gameObject) && collid.gameObject.activeSelf) {
						GameBaseUnitScript._aiTargetedEnemyList.Add (collid.gameObject);
					}

					MoveToCloseEnemyObject ();
				}

		}

		protected override void Update ()
		{
			_gameTimeCount += Time.deltaTime;
			base.Update (); //super.update
		}

		protected override void OnUpdateEvent ()
		{
			_moveStopDeltaTime += Time.deltaTime;
			_allowNavSplitTime += Time.deltaTime;

			if (_moveStopDeltaTime >= _moveTimerCount) {
				_moveStopDeltaTime = 0f;
				// Next(20, 36) returns 20..35, so the next interval is 2.0 to 3.5 seconds.
				_moveTimerCount = S_myRandom.Next (20, 36) / 10f;
				// A 25% roll sets a 3 second speed of 70%..119% of base; for example, a roll of 90
				// gives 0.9 × base. Otherwise a fresh roll of 2 or less sets a 1 second slowdown
				// to 50%..74%.
				if (S_myRandom.Next (1, 101) <= 25) {
					_moveSpeed = _originalMoveSpeed * S_myRandom.Next (70, 120) / 100f;
					System.Action action = () => {
						_moveSpeed = _originalMoveSpeed;
					};
					StartCoroutine (GenericMethodVoidCallDelay (3f, action));

				} else if (S_myRandom.Next (1, 101) <= 2) {
					_moveSpeed = _originalMoveSpeed * S_myRandom.Next (50, 75) / 100f;
					System.Action action = () => {
						_moveSpeed = _originalMoveSpeed;
					};
					StartCoroutine (GenericMethodVoidCallDelay (1f, action));
				}
			}
			//relocate pos
			if (_defaultStatePosition) {

				// Every 3 seconds the first other live creep closer than twice this collider's
				// radius is found. If this unit has the smaller z it speeds to 110%, otherwise it
				// slows to 70%, for 0.3 seconds.
				if (_allowNavSplitTime >= 3f) {
					_allowNavSplit = false;
					_allowNavSplitTime = 0f;
					var closeGo = _gameManager._CreepLevelUnits.Where (x => IsAlive (x) && x != this.gameObject && Vector3.Distance (x.transform.position, this.gameObject.transform.position) < this.gameObject.GetComponent<CapsuleCollider> ().radius * 2f).FirstOrDefault ();
					if (closeGo) {
						_moveStopDeltaTime = 0f;
						System.Action action = () => {
							_moveSpeed = _originalMoveSpeed;
						};

						if (this.gameObject.transform.position.z < closeGo.transform.position.z) {
							_moveSpeed = _originalMoveSpeed * 1.1f;
						} else {
							_moveSpeed = _originalMoveSpeed * 0.7f;
						}
						StartCoroutine (GenericMethodVoidCallDelay (0.3f, action));

					}
				}

				SearchAndAttack ();
			} else {
				// Outside the default state any pending speed change is dropped at once.
				if (_moveSpeed != _originalMoveSpeed)
				_moveSpeed = _originalMoveSpeed;
			}
			
		}


		
		protected override void OnDeadEvent ()
		{
			if (_animator) {
				if (_healtBarHolderObject && _healtBarHolderObject.activeInHierarchy) {
				}
				
				_animator.SetBool ("IsIdle", false);	
				_animator.SetBool ("IsAttack", false);
				
				// A repeat call returns here, skipping the bounty, effects, physics changes and
				// destroy below.
				if (_animator.GetBool ("IsDead") == true)
					return;

				if (!_raiseGoldEvent && ReceivedGoldEvent != null) {
					ReceivedGoldEvent (BountyValue);
					_raiseGoldEvent = true;
				}
				foreach (var spell in _spellNameList) {
					if (spell == "GunFire") {
						BroadcastMessage ("StopGunFire");
					} else if (spell == "GunFire1") {
						BroadcastMessage ("StopGunFire1");
					}
				}
				
				if (_spellManager) {
					foreach (BaseAbility spell in _spellManager._spells) {
						if (spell is BaseAbility) {
							spell.DestroyExternalParticles ();
						}
					}
				}
					
				_animator.SetTrigger ("Dead");
				_animator.SetBool ("IsDead", true);
			}
			SetEnableNav (false);
			_nav.enabled = false;
			gameObject.GetComponent<Rigidbody> ().isKinematic = true;
			if (gameObject.GetComponent<CapsuleCollider> ()) {
				gameObject.GetComponent<CapsuleCollider> ().enabled = false;
			}
			// Units whose _name is "Warlord" stay in the scene; all others are destroyed 2 seconds
			// after death.
			if (_name != "Warlord") {
				Destroy (gameObject, 2f);
			}
			


			if (_audioSrc) {
				_audioSrc.Stop ();
			}
			if (_dieClip && _audioSrc) {
				_audioSrc.volume = 0.2F;
				_audioSrc.clip = _dieClip;
				_audioSrc.Play ();
			}
		}
		

		protected override void OnEndAttackEvent ()
		{
			if (_defaultStatePosition == false) {
				// All returns true on an empty list, so an empty sensor list counts as every
				// sensed enemy being dead.
				if (_enemyObjectSensorList.Count == 0 || _enemyObjectSensorList.All (x => IsDead (x))) {
					var go = GetClosestEnemyGameObject (_enemyTag);
					if (!IsDead (go) && go.name == "King" || _enemyObjectSensorList.All (x => IsDead (x))) {
						// Back to marching: face the goal, clear freezeTime and return to the nav
						// agent.
						_defaultStatePosition = true;
						transform.LookAt (new Vector3 (0, 0, -34));
						freezeTime = 0f;
						_allowUseMoveTowardInsteadOfNavAgent = false;
					} else {
						MoveToCloseEnemyObject ();
					}
				} else {
				
					MoveToCloseEnemyObject ();
				}
			}
		}


		public IEnumerator Stop (float delay)
		{
			yield return new WaitForSeconds (delay);
			SetEnableNav (false, false);
		}

		/// <summary>
		/// Started by SearchAndAttack; after the delay the unit moves by MoveTowards instead of the
		/// nav agent.
		/// </summary>
		public IEnumerator UseToTowardsAfterDelay (float delay)
		{
			yield return new WaitForSeconds (delay);
			_allowUseMoveTowardInsteadOfNavAgent = true;
		}

		private void SearchAndAttack ()
		{
		if(this.IsDead())
			return;
			
			if (_gameManager._gameStatusMode == GameStatusMode.EndGame)
				return;

			_animator.SetBool ("IsAttack", false);
	
			if (_animator && _animator.GetBool ("IsIdle")) {
				_animator.SetBool ("IsIdle", false);

			}
			// The nav agent is used until the switch flag is set, or whenever _allowNavSplit is
			// true. Each call starts another switch coroutine with a delay of 2 seconds plus any
			// countdown, for example 5 seconds with the 3 second countdown.
			if (!_allowUseMoveTowardInsteadOfNavAgent || _allowNavSplit) {
				float t = 2f;
				if (_disabledCountDown > 0f) {
					t += _disabledCountDown;
				}
				StartCoroutine (UseToTowardsAfterDelay (t));
				transform.LookAt (new Vector3 (0, 0, -34));
				Vector3 lastPosition = transform.position;
		
				// The destination keeps the current x and y and only sets z, so the unit moves
				// along z alone.
				lastPosition.z = -34;
				
				if (!_nav.enabled)
					SetEnableNav (true, false);
				
				if (_nav.enabled) {
					_nav.speed = GetOverallMoveSpeed ();
					_nav.SetDestination (lastPosition);
				}
			} else {
				//use move toward
				
				transform.LookAt (new Vector3 (0, 0, -34));
				Vector3 lastPosition = transform.position;
		
				lastPosition.z = -34;
				SetEnableNav (true, false);
				SetEnableNav (false, false);
				
				// Each call moves at most speed × frame time; for example, speed 2 at 0.02 s moves
				// 0.04 units.
				transform.position = Vector3.MoveTowards (transform.position, lastPosition, Time.deltaTime * GetOverallMoveSpeed ());
				// Once the attack target is dead and z -34 is reached (squared distance under
				// 0.00001), the unit turns 90 degrees and heads for the closest enemy.
				if (IsDead (_closestAttackingEnemy)) {
					if (lastPosition == transform.position || (transform.position - lastPosition).sqrMagnitude < 0.000010f) {
						transform.Rotate (new Vector3 (0f, 90f, 0f));
						MoveToCloseEnemyObject ();
					}
				
				}
				
				
			}
			
			
			// Adds frame time whenever the unit moved about 0.063 units or less (0.004 squared)
			// since the last call.
			if ((_previousPosition - transform.position).sqrMagnitude <= 0.004f) {
				freezeTime += Time.deltaTime;

			}
			
			_previousPosition = transform.position;

			
			_animator.SetBool ("IsAttack", false);
		}

		public void SetStartPosition (Vector3 positon)
		{
			transform.position = positon;
		

		}
	}
}
