/*
 * Gives each attack a 22 in 100 chance to hit every living enemy in the unit's area list for 40
 * times that enemy's spell resistance, with a pooled hit effect played over each one. Awake sets
 * the effect path and a one-second cast time for the base class's effect pool.
 */
using UnityEngine;

namespace KingdomDefense
{
	class PulverizeAttackAbility : AttackAbility
	{
		public PulverizeAttackAbility()
		{
			
		}

        protected void Awake()
        {
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectPulverize_BuildInSpell";
            _multiParticleTargetEffectCastTime = 1f;
        }

		public override void Attack()
		{
			// Next(1, 101) returns 1 to 100, so the values 1 through 22 trigger.
			int random = GameBaseUnitScript.S_myRandom.Next(1, 101);
			if (random <= 22) {
				_gameUnitscript.BroadcastMessage("ShowParticleEffectWithTimer", 0.5f);
                for(int i = 0; i < _gameUnitscript._aoespelltargetEnemyList.Count; i++)
				{
					var targetEnemy = _gameUnitscript._aoespelltargetEnemyList[i];
                    if (!GameBaseUnitScript.IsDead(targetEnemy))
					{
						var targetEnemyComponent = targetEnemy.GetComponent<GameBaseUnitScript>();
						_gameUnitscript.TakeEnemyHealthDamage(targetEnemy, 40f * targetEnemyComponent._spellResistance, AttackType.Normal);
                        // Enemies beyond the pool size still take damage but show no effect.
                        if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i] != null)
                        {
                            _multipleParticleOnTargetEffectObjectList[i].transform.position = targetEnemyComponent.GetHeadPosition();
                            // The effect is parented to the enemy so it follows it, and after one
                            // second AssignedBackSpellFromTarget receives the effect and its
                            // index.
                            _multipleParticleOnTargetEffectObjectList[i].transform.parent = targetEnemyComponent.gameObject.transform;

							_multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
							_multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);

							StartCoroutine(GenericMethodVoidCallDelay(1f, new System.Action<GameObject, int>(AssignedBackSpellFromTarget), _multipleParticleOnTargetEffectObjectList[i], i));
                        }
					}
				}
			}
		}
	}
}
