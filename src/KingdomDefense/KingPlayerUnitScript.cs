/*
 * Runs the king unit. Start sets per-spell use counts from the game mode, and each frame the king
 * regenerates health while alive. Initialise clears targets, the shared AI target list and every
 * timed buff, then reinitialises each spell. OnDeadEvent runs the death once, tells each spell the
 * unit died, and stops navigation and physics.
 */
using UnityEngine;
using KingdomDefense;


namespace KingdomDefense
{
	public class KingPlayerUnitScript : PlayerUnitScript
	{
		public bool _allowStompSpell;
		public int _stompSpellCount;

		public bool __allowLightningSpell;
		public int _lightningSpellCount;

		public bool _allowImmolationSpell;
		public int _immolationSpellCount;

		public bool _allowFurySpell;
		public int _furySpellCount;

		public bool _allowArmourSpell;
		public int _armourSpellCount;

		public bool _allowHealSpell;
		public int _healSpellCount;

		public int healHpPerSec=4;

		public float _extraSpellDamageFactor=1f;

		protected override void Start()
		{
			base.Start ();

			healHpPerSec = 4;

			// The heal count is zeroed here and is not part of InitialiseSpellCount, so it starts
			// at 0 in every mode.
			_healSpellCount = 0;
			// Normalx2 gives 3 uses per spell, Kid gives 40, and any other mode gives 2.
			if (_gameManager._gameLevelMode == GameLevelMode.Normalx2) {
				InitialiseSpellCount (3);
			} else if (_gameManager._gameLevelMode == GameLevelMode.Kid) {
				InitialiseSpellCount (40);
			} else {
				InitialiseSpellCount (2);
			}
		}

		public void InitialiseSpellCount(int spellCount)
		{
			_allowStompSpell = false;
			__allowLightningSpell = false;
			_allowImmolationSpell = false;
			_allowFurySpell = false;
			_allowArmourSpell = false;
			// Counts are added to, not replaced: starting from 0, Normalx2 leaves 3, and a later
			// call with 2 makes 5.
			_stompSpellCount += spellCount;
			_lightningSpellCount += spellCount;
			_immolationSpellCount += spellCount;
			_furySpellCount += spellCount;
			_armourSpellCount += spellCount;
		}

		protected override void Update ()//update the hp according to the time
		{	
			base.Update();


			// Regeneration stops once the unit is flagged dead (the IsDead flag on the animator
			// path), so a dead leader cannot climb back above zero health.
			if (!this._isAlreadyDead_FixBug && !(_animator && _animator.GetBool ("IsDead"))) {
				if (_currentHealth < _maxHealth) {
					// At 4 hp per second and 60 frames a second, each frame adds about 0.067. The
					// clamp caps health at its maximum, with a lower bound of -100.
					_currentHealth += Time.deltaTime * healHpPerSec;
					_currentHealth = Mathf.Clamp (_currentHealth,-100, (float)_maxHealth);
				}
			}

			// A legacy-animated king falls back to Idle whenever nothing is playing and it is
			// neither attacking nor dead.
			if (_animationLegacy && !_isAttacking && !_animationLegacy.isPlaying && !_isAlreadyDead_FixBug) {
				_animationLegacy.Play ("Idle");
			}

		}




		public void UpdateKingHealthBar()
		{
			// The width scales with the health fraction, floored at 0; for example, health 50 of
			// 200 gives a quarter of the original width.
			_healtIndicatorObject.transform.localScale = new Vector3(_oringalHealthSizeVector.x * (Mathf.Max(_currentHealth,0) / _maxHealth), _oringalHealthSizeVector.y, _oringalHealthSizeVector.z);

			// Each branch sets the colour only when it differs from the current one. At exactly
			// 25% health the yellow test matches first, so red starts below 25%.
			if ((float)_currentHealth >= _maxHealth * 0.6 && _healtIndicatorObject.GetComponent<Renderer>().material.color!=Color.green)
				this._healtIndicatorObject.GetComponent<Renderer>().material.color = Color.green;
			else if ((float)_currentHealth < _maxHealth * 0.6 && (float)_currentHealth>=_maxHealth * 0.25f &&
				_healtIndicatorObject.GetComponent<Renderer>().material.color!=Color.yellow )
				this._healtIndicatorObject.GetComponent<Renderer>().material.color = Color.yellow;
			else if ((float)_currentHealth <= _maxHealth * 0.25f &&
				_healtIndicatorObject.GetComponent<Renderer>().material.color != Color.red)
				this._healtIndicatorObject.GetComponent<Renderer>().material.color = Color.red;
		}

		public override void Initialise ()//initiate all the value to default when player start a new level
		{
			_attackingEnemyList.RemoveRange(0, _attackingEnemyList.Count);
			_aoeSpelltargetAllyList.RemoveRange (0, _aoeSpelltargetAllyList.Count);
			_aoespelltargetEnemyList.RemoveRange (0, _aoespelltargetEnemyList.Count);
			_closestAttackingEnemy = null;
			if (_animator) {
				_animator.SetBool ("IsIdle", true);
				_animator.SetBool ("IsAttack", false);
				_animator.SetBool ("IsDead", false);
			} 
			_isAttacking = false;
			UpdateKingHealthBar ();

			//reset the king because there is a bug that the king cannot attack after the level is reset

			_armourExtra=0;
			// This list is static, so clearing it resets the AI targets shared by every unit.
			GameBaseUnitScript._aiTargetedEnemyList.RemoveRange(0, GameBaseUnitScript._aiTargetedEnemyList.Count);
			// Each spell's particle object is switched back on before the spell is reinitialised.
			foreach( BaseAbility baseAbility in this._spellManager._spells)
			{
				if(baseAbility!=null)
				{	
					if(baseAbility._spellParticleGameObject!=null && !baseAbility._spellParticleGameObject.activeSelf)
						baseAbility._spellParticleGameObject.SetActive(true);
					baseAbility.Initialise(); 
				}
			}
			// All timed buffs, debuffs and damage-over-time values go back to zero, so none of
			// them carries into the next level.
			_freezeTime = 0;
			_attackSpeedExtra = 0.00f;
			_attackSpeedCountDown = 0;
			_moveSpeedExtra = 0;
			_moveSpeedCountDown = 0;
			_attackDamagExtra = 0;
			_attackDamageCountDown = 0;
			_lifeStealCountDown = 0;
			_manaRegnerationCoundDown = 0;
			_armourExtra = 0;
			_armourCountDown = 0;
			_disabledCountDown = 0;
			_armourReduction = 0;
			_armourReductionCountDown = 0;
			_moveSpeedReduction = 0;
			_moveSpeedReductionCountDown = 0;
			_attackSpeedReduction = 0;
			_attackSpeedReductionCountDown = 0;
			_spelledDamagePerSecond = 0;
			_spelledDamagePerSecondNumberOfTimes = 0; 
			_spelledDamagePerSecondIntervalCountDown = 0;
			_spelledReturnDamagPerAttack = 0;
			_spelledReturnDamagePerAttackCountDown = 0;
		}

		/// <summary>
		/// Left empty, so the base move toward a sensed enemy does nothing for the king.
		/// </summary>
		protected override void MoveToCloseEnemyObject (GameObject targedSensedEnemyToMoveTo)
		{

		}

		protected override void OnDeadEvent()//when the player dead
		{
			if (_animator) 
			{
				// With an animator, the IsDead bool makes the death run only once; legacy units
				// use _isAlreadyDead_FixBug for this instead.
				if (_animator.GetBool ("IsDead") == true)
				return;
				else
				{
					_animator.SetBool ("IsDead", true);
					_animator.SetTrigger ("Dead");
				}
			}
			if (_isAlreadyDead_FixBug) {
				return;
			}

			foreach (BaseAbility baseAbility in this._spellManager._spells) {
				if (baseAbility is BaseAbility) {
					baseAbility.UnitDead();
				}
			}

			if (_animator) {
				_audioSrc.Stop ();
				if (_dieClip) {
					_audioSrc.volume = 0.7f;
					// Priority 0 is the highest AudioSource priority, so other voices do not cull
					// the death sound.
					_audioSrc.priority = 0;
					_audioSrc.clip = _dieClip;
					_audioSrc.Play ();
				}
			} else if (_animationLegacy) {
				_animationLegacy.Play ("Die");
				_audioSrc.Stop ();
				if (_dieClip) {
					_audioSrc.volume = 0.7f;
					_audioSrc.priority = 0;
					_audioSrc.clip = _dieClip;
					_audioSrc.Play ();

				}
				_isAlreadyDead_FixBug = true;
			}


			// Navigation is switched off and the Rigidbody made kinematic, so the dead king is no
			// longer moved.
			SetEnableNav (false, false);
			this.gameObject.GetComponent<Rigidbody> ().isKinematic = true;

		}

	}
}
