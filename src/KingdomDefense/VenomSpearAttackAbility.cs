/*
 * On each spell execution, slows and poisons the closest living enemy, and shows a venom effect at
 * a target's head. Start creates the effect object and caches its particle system, which
 * ShowVenomSpearOnTargetEffect then reads. Immune enemies get neither the slow nor the damage.
 */
using UnityEngine;

namespace KingdomDefense
{
	public class VenomSpearAttackAbility : AttackAbility
	{
		public VenomSpearAttackAbility()
		{
			
		}

        void Awake()
        {
            
        }
		protected override void Start()
		{
			base.Start();
			_spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/OnTargetEffectPoisonVenom"));
            _particleSystemComponent = _spellParticleGameObject.GetComponent<ParticleSystem>();
		}
        protected override void ExecuteSpellRoutine()
        {
            if (GameBaseUnitScript.IsAlive(_gameUnitscript._closestAttackingEnemy))
            {
                var targetEnemyComponent = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                if (targetEnemyComponent._isImmunity)
                {
                    return;
                }
                // The slow is applied only if the current one is weaker than -0.2: an existing
                // -0.3 keeps its own countdown, while -0.1 becomes -0.2 with a fresh 4.5-second
                // countdown.
                if (targetEnemyComponent._attackSpeedReduction > -0.2f)
                {
                    targetEnemyComponent._attackSpeedReduction = -0.2f;
                    targetEnemyComponent._attackSpeedReductionCountDown = 4.5f;
                }
                // 30 damage times spell resistance, for example 24 at a resistance of 0.8.
                _gameUnitscript.TakeEnemyHealthDamage(_gameUnitscript._closestAttackingEnemy, 30f * targetEnemyComponent._spellResistance, _gameUnitscript._attackType);
            }
        }

        protected override void ShowSpellRoutine(Vector3 targetPosition, GameObject targetObject)
        {
            if (GameBaseUnitScript.IsAlive(targetObject))
            {
                targetPosition = targetObject.GetComponent<GameBaseUnitScript>().GetHeadPosition();
            }

            PlayParticle(targetPosition);
        }

        public void PlayParticle(Vector3 position)
        {
            // The effect object has no parent, so it stays at the given world position.
            _spellParticleGameObject.transform.position = position;
            _spellParticleGameObject.GetComponent<ParticleSystem>().Play();
        }
	}
}
