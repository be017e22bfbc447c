/*
 * Deals magic damage equal to a quarter of the unit's current mana to its closest living,
 * non-immune attacker, scaled by spell resistance. No mana is spent here. For example, 200 mana
 * gives 50 damage.
 */
using UnityEngine;

namespace KingdomDefense {
    class FocusEnergyAttackAbility : AttackAbility {

        protected override void ExecuteSpellRoutine() {
            if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                if (gameunitscript._isImmunity)
                    return;
                float damage = _gameUnitscript._currentMana / 4.0f;
                _gameUnitscript.TakeEnemyHealthDamage(gameunitscript.gameObject, damage * gameunitscript._spellResistance, AttackType.Magic);
            }
        }
    }
}
