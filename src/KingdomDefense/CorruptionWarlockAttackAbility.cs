/*
 * Runs the base attack and then drops the closest attacker's armour to −3 for 6, unless the
 * attacker is immune. An existing −3 is refreshed, and a stronger reduction is kept.
 */
using UnityEngine;

namespace KingdomDefense {
    class CorruptionWarlockAttackAbility : AttackAbility {

        protected override void ExecuteSpellRoutine() {
            base.Attack();
            GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
            if (gameunitscript._isImmunity)
                return;
            if (gameunitscript._armourReduction >= -3) {
                gameunitscript._armourReductionCountDown = 6;
                gameunitscript._armourReduction = -3;
            }
        }
    }
}
