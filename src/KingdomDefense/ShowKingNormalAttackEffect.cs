/*
 * Plays a muzzle effect at the unit's EndTip child on every attack and an explosion effect at each
 * target. Start creates both effect objects. Only the muzzle effect is parented, so it follows the
 * unit, while the explosion stays in world space and is moved to each target.
 */
using UnityEngine;

namespace KingdomDefense
{
	class ShowKingNormalAttackEffect : AttackAbility
	{
		public GameObject _attackParticle1;
		public GameObject _onTargetParticle;

		public ShowKingNormalAttackEffect()
		{
			
		}

		protected override void Start()
		{
			base.Start();
			_attackParticle1 = (GameObject)Instantiate(Resources.Load("SpellParticles/KingNormalAttackEffect"));
			var sourcePosGameOject = _gameUnitscript.gameObject.transform.FindChild("EndTip").gameObject;
			_attackParticle1.transform.parent = sourcePosGameOject.transform;
            _attackParticle1.transform.localPosition = Vector3.zero;

            _onTargetParticle = (GameObject)Instantiate(Resources.Load("SpellParticles/OnTargetEffectTankExplosion"));
        }

        public override void Attack()
        {
            base.Attack();
            // Stopping first restarts the effect from the beginning, even if the previous shot is
            // still playing.
            _attackParticle1.GetComponent<ParticleSystem>().Stop();
            _attackParticle1.GetComponent<ParticleSystem>().Play();
        }

        protected override void ShowSpellRoutine(Vector3 targetPosition, GameObject targetObject)
        {
            // The explosion is stopped before it is moved and replayed, so each hit starts a fresh
            // burst.
            _onTargetParticle.GetComponent<ParticleSystem>().Stop();
            if (GameBaseUnitScript.IsAlive(targetObject))
            {
                targetPosition = targetObject.GetComponent<GameBaseUnitScript>().GetHeadPosition();
            }
            _onTargetParticle.transform.position = targetPosition;
            _onTargetParticle.GetComponent<ParticleSystem>().Play();
        }
	}
}
