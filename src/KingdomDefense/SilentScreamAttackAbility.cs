/*
 * On every attack, takes 33 health directly from the closest enemy and from up to three other
 * living attacking enemies nearest it, then refreshes each health bar.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace KingdomDefense
{
	class SilentScreamAttackAbility : AttackAbility
	{
		public float _spellDamage = 33f;

		public SilentScreamAttackAbility()
		{
			
		}

		public override void Attack()
		{
			// The closest enemy is excluded here and appended afterwards, so it is hit only once
			// and there are at most four targets.
			List<GameObject> enemyList = _gameUnitscript._attackingEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy)
                                                                            .OrderBy(z => Vector3.Distance(z.transform.position, _gameUnitscript._closestAttackingEnemy.transform.position))
																	        .Take(3)
                                                                            .ToList();
			enemyList.Add(_gameUnitscript._closestAttackingEnemy);
			foreach (var targetEnemy in enemyList)
			{
				if (!GameBaseUnitScript.IsDead(targetEnemy))
				{
					var targetEnemyComponent = targetEnemy.GetComponent<GameBaseUnitScript>();
					// Health is lowered directly, with no spell resistance factor, unlike the
					// abilities that call TakeEnemyHealthDamage.
					targetEnemyComponent._currentHealth -= _spellDamage;
					targetEnemyComponent.UpdateHealthBar();
				}
			}
		}
	}
}
