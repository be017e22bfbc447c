/*
 * Each spell trigger makes the closest living attacker take damage through its own
 * TakeMyHealthDamage overload, with this unit passed as the source.
 */
using UnityEngine;

namespace KingdomDefense {
    class CoupdeGraceAttackAbility : AttackAbility {

        public int _attackChance = 100;

        protected override void ExecuteSpellRoutine() {
            if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>().TakeMyHealthDamage(_gameUnitscript.gameObject);
            }
        }
    }
}
