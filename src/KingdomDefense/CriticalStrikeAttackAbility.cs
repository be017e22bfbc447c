/*
 * Deals bonus normal damage to the closest living attacker equal to 40% of the unit's attack
 * damage, scaled by spell resistance. For example, an attack damage of 50 gives 20 before
 * resistance.
 */
using UnityEngine;

namespace KingdomDefense {
    class CriticalStrikeAttackAbility : AttackAbility {

        protected override void ExecuteSpellRoutine() {
            if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                float damage = _gameUnitscript.GetAttackDamage() * 0.4f;
                _gameUnitscript.TakeEnemyHealthDamage(gameunitscript.gameObject, damage * gameunitscript._spellResistance, AttackType.Normal);
            }
        }
    }
}
