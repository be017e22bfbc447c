/*
 * Fires five electric bullet effects from a rifle muzzle and damages every living enemy in the
 * target list using the unit's own hit damage. Start runs the base setup and then Initialise. It
 * finds the muzzle, creates five bullets and five hit effects, parents them all under this object
 * and resets their position. Update pulls them back whenever the unit stops attacking.
 * ExecuteSpellRoutine deals the damage, after Initialise has set the unit's flag that lets this
 * ability take over its attack damage.
 */
using UnityEngine;

namespace KingdomDefense
{
	class MultiShotAttackAbility : AttackAbilityWithMultipleTargetsAndSourceEffect
	{
		public MultiShotAttackAbility()
		{
		}

		public override void Initialise()
		{
            base.Initialise();
			_gameUnitscript._overrideAttackDamageBySpell = true;
			_isSpellDamage = false;
			_isCompleteAttack = true;
		}

		protected override void Update()
		{
			// While the unit is not attacking, the bullets are reset each frame before the base
			// Update runs.
			if (!_gameUnitscript._isAttacking) {
				ResetPosition();
			}
            base.Update();
		}

		protected override void Start()
		{
			base.Start();
			Initialise();
			if (_sourcePosGameObject == null) {
				_sourcePosGameObject = _gameUnitscript.gameObject.transform.FindChild(
                    "MotusMan_v3/Root/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/RH_WP/M4_Rifle_01/EndTipGun").gameObject;
			}
            // Fixed at five, and it sizes both lists built below, so index i pairs bullet i with
            // hit effect i.
            _attackTargetNumber = 5;
            for(var i = 0; i < _attackTargetNumber; i++)
            {
                var  newEletricBullet = (GameObject)Instantiate(Resources.Load("SpellParticles/EletricBallBullet"));
                _spellParticleGameObjectList.Add(newEletricBullet);

                var hitTargetParticle = (GameObject)Instantiate(Resources.Load("SpellParticles/OnTargetEffectGunShotBullet"));
                _particleOnTargetEffectList.Add(hitTargetParticle);
                var particleComponents = hitTargetParticle.transform.GetComponentsInChildren<ParticleSystem>();
                foreach (var particleComponent in particleComponents)
                {
                    // Each hit particle lives for half a hit interval, for example 0.5 seconds
                    // when the unit hits once per second.
                    particleComponent.startLifetime = _gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2;
                }
            }
			// Positions are reset before reparenting, so the effects start at the source point.
			ResetPosition();
            foreach (var particleObject in _spellParticleGameObjectList)
            {
                particleObject.transform.parent = gameObject.transform;
                particleObject.gameObject.transform.SetAsFirstSibling();
            }
            foreach (var particleObject in _particleOnTargetEffectList)
            {
                particleObject.transform.parent = gameObject.transform;
                particleObject.gameObject.transform.SetAsFirstSibling();
            }
		}

        protected override void ExecuteSpellRoutine()
		{
            foreach(var targetEnemy in _targetEnemyList)
            {
                if (!GameBaseUnitScript.IsDead(targetEnemy))
				{
					var targetEnemyComponent = targetEnemy.GetComponent<GameBaseUnitScript>();
					// The target works out the damage from the attacker's object, so no amount is
					// passed here, and dead targets are skipped.
					targetEnemyComponent.TakeMyHealthDamage(_gameUnitscript.gameObject);
				}
            }
		}


	}
}
