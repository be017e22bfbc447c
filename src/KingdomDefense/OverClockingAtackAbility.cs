/*
 * Gives a unit a timed speed buff shown by flames on both hands. Start attaches one fire particle
 * to each hand tip of the rig. ReadyInAttackIntervalStage restarts both speed countdowns at 37.5
 * seconds, plays the flames and schedules a coroutine that stops them after the same 37.5 seconds.
 * While either countdown is positive, Attack raises the attack speed extra to at least 0.35 and
 * the move speed extra to at least 0.4. ShowSpellRoutine moves the shared spell particle, if there
 * is one, to the target's head and plays it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace KingdomDefense
{
	class OverClockingAtackAbility : AttackAbility
	{
		/// <summary>
		/// Holds the pending coroutine that stops the hand effects, so a recast can cancel it.
		/// </summary>
		private System.Collections.IEnumerator _checkSpellRoutine;
        private ParticleSystem leftHandParticle;
        private ParticleSystem rightHandParticle;

		public OverClockingAtackAbility()
		{
			
		}

		protected override void Start()
		{
			base.Start();
			string leftFinterPath = "Dimples/DimplesRig:Hips/DimplesRig:Spine/DimplesRig:Spine1/DimplesRig:Spine2/DimplesRig:LeftShoulder/DimplesRig:LeftArm/DimplesRig:LeftForeArm/DimplesRig:LeftHand/EndTip";
            string rightFinterPath = "Dimples/DimplesRig:Hips/DimplesRig:Spine/DimplesRig:Spine1/DimplesRig:Spine2/DimplesRig:RightShoulder/DimplesRig:RightArm/DimplesRig:RightForeArm/DimplesRig:RightHand/EndTip";

			var newLeftSpellParticle = (GameObject)Instantiate(Resources.Load("SpellParticles/FireHandRage"));
			var newRightSpellParticle = (GameObject)Instantiate(Resources.Load("SpellParticles/FireHandRage"));
			// Each flame is parented to a hand tip and its local position is zeroed, so it follows
			// the hand as it animates.
			newLeftSpellParticle.transform.parent = gameObject.transform.FindChild(leftFinterPath).gameObject.transform;
            newRightSpellParticle.transform.parent = gameObject.transform.FindChild(rightFinterPath).gameObject.transform;
			newLeftSpellParticle.transform.localPosition = Vector3.zero;
            newRightSpellParticle.transform.localPosition = Vector3.zero;

            leftHandParticle = newLeftSpellParticle.GetComponent<ParticleSystem>();
            rightHandParticle = newRightSpellParticle.GetComponent<ParticleSystem>();
		}

		public override void ReadyInAttackIntervalStage()
		{
			// The buff can be recast once either countdown has gone below -4, that is, at least 4
			// seconds after the last buff ran out; an aura keeps renewing the move countdown.
			if (_gameUnitscript._moveSpeedCountDown < -4 || _gameUnitscript._attackSpeedCountDown < -4) {
                // Both countdowns use the same 37.5 seconds as the stop delay below, so the flames
                // end together with the buff.
                _gameUnitscript._moveSpeedCountDown = 37.5f;
				_gameUnitscript._attackSpeedCountDown = 37.5f;
				// A stop routine that is still running is cancelled first; otherwise it would stop
				// the newly played flames early.
				if (_checkSpellRoutine != null) {
					StopCoroutine(_checkSpellRoutine);
					_checkSpellRoutine = null;
				}
                rightHandParticle.Play();
                leftHandParticle.Play();
				System.Action myCompleteDelayCallAction = () => {
                    rightHandParticle.Stop();
                    leftHandParticle.Stop();
				};
				_checkSpellRoutine = GenericMethodVoidCallDelay(37.5f, myCompleteDelayCallAction); 
				StartCoroutine(_checkSpellRoutine);
			}
		}

        public override void Attack()
        {
            base.Attack();
            if(_gameUnitscript._moveSpeedCountDown > 0 || _gameUnitscript._attackSpeedCountDown > 0)
            {
                // Extras are only raised, never lowered: an existing 0.5 stays 0.5, while 0.1
                // becomes 0.35.
                if(_gameUnitscript._attackSpeedExtra < 0.35f)
                {
                    _gameUnitscript._attackSpeedExtra = 0.35f;
                }
                if(_gameUnitscript._moveSpeedExtra < 0.4f)
                {
                    _gameUnitscript._moveSpeedExtra = 0.4f;
                }
            }
        }

        protected override void ShowSpellRoutine(Vector3 targetPosition, GameObject targetObject)
        {
            if (GameBaseUnitScript.IsAlive(targetObject))
            {
                // A living target's head position replaces the given point; otherwise the passed
                // position is used.
                targetPosition = targetObject.GetComponent<GameBaseUnitScript>().GetHeadPosition ();
            }

            // Unity's object check skips this when the particle is unset or destroyed.
            if (_spellParticleGameObject)
            {
                _spellParticleGameObject.transform.position = targetPosition;
                _spellParticleGameObject.GetComponent<ParticleSystem>().Play();
            }
        }
	}
}
