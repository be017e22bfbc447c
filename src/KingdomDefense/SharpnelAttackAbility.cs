/*
 * Fires from the plane's gun tip. On half of the spell executions, it also splashes a hundred
 * times the attack damage onto up to three other living attacking enemies nearest the closest one.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace KingdomDefense
{
	class SharpnelAttackAbility : AttackAbilityWithTargetAndSourceEffect
	{
		public SharpnelAttackAbility()
		{
			
		}

        protected override void Start()
        {
            _spellParticleGameObject = _gameUnitscript.transform.FindChild("DroidPlane/EndTipGun/RocketFire").gameObject;
            _sourcePosGameObject = _gameUnitscript.transform.FindChild("DroidPlane/EndTipGun").gameObject;

            ResetPosition();
        }

        protected override void ExecuteSpellRoutine()
        {
            // Next(1, 11) returns 1 to 10, and the values 1 through 5 trigger, a 50 percent
            // chance.
            int spellTriggerRandom = GameBaseUnitScript.S_myRandom.Next(1, 11);
			if (spellTriggerRandom <= 5) {
				// The query leaves out the closest enemy, sorts the rest by distance to it and
				// keeps at most three; it runs lazily while the loop iterates.
				IEnumerable<GameObject> targetList = _gameUnitscript._attackingEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy)
				                                                        .OrderBy(z => Vector3.Distance(z.transform.position, _gameUnitscript._closestAttackingEnemy.transform.position))
                                                                                         .Take(3);
				foreach (var targetEnemy in targetList)
				{
                    if (!GameBaseUnitScript.IsDead(targetEnemy))
					{
						var targetEnemyComponent = targetEnemy.GetComponent<GameBaseUnitScript>();
						// For example, an attack damage of 2 deals 200 normal damage to each
						// chosen target.
						_gameUnitscript.TakeEnemyHealthDamage(targetEnemy, _gameUnitscript.GetAttackDamage() * 100, AttackType.Normal);
					}
				}
			}

        }
	}
}
