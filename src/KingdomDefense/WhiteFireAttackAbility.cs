/*
 * On each spell execution, burns every living enemy in the unit's area list except the closest
 * one, skipping immune enemies, and plays a pooled effect over each one hit. Awake gives the base
 * class a pool of ten effects along with their path and a 0.7-second cast time.
 * ReadyInAttackIntervalStage is overridden to do nothing.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace KingdomDefense
{
	class WhiteFireAttackAbility : AttackAbility
	{
		public WhiteFireAttackAbility()
		{
			
		}

        protected void Awake()
        {
            _multipleParticleTargetEffectCount = 10;
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectRedDragon_BuildInSpell";
            _multiParticleTargetEffectCastTime = 0.7f;
        }


        public override void ReadyInAttackIntervalStage()
        {
        }

        protected override void ExecuteSpellRoutine()
        {
            // There is no distance limit here: every living area-list enemy except the closest one
            // qualifies.
            List<GameObject> aoeTargetList = _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy)
                                                                                      .ToList();

            for (int i = 0; i < aoeTargetList.Count; i++ )
            {
                var enemy = aoeTargetList[i];
                if (!GameBaseUnitScript.IsDead(enemy))
                {
                    var targetComponent = enemy.GetComponent<GameBaseUnitScript>();
                    if (targetComponent._isImmunity)
                    {
                        continue;
                    }
                    // A flat 50 damage times spell resistance, using the caster's attack type.
                    _gameUnitscript.TakeEnemyHealthDamage(enemy, 50f * targetComponent._spellResistance, _gameUnitscript._attackType);

                    // Pool slots pair with list indices, so targets past the tenth, and slots of
                    // immune targets, show no effect.
                    if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i] != null) 
                    {
                        _multipleParticleOnTargetEffectObjectList[i].transform.position = targetComponent.GetHeadPosition();

                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play();
                    }
                }
            }

        }

	}
}
