/*
 * A chain strike that hits up to five enemies from the unit's attacking enemy list, nearest to the
 * closest attacker first, with that attacker excluded. Damage starts at 120 and drops by 20 per
 * hit, and each hit is scaled by the target's spell resistance.
 */
using UnityEngine;
using System.Linq;

namespace KingdomDefense {
    class MaccabeusAttackAbility : AttackAbility {

        protected override void ExecuteSpellRoutine() {
            var allEnemies = _gameUnitscript._attackingEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy).OrderBy(z => (z.transform.position - _gameUnitscript._closestAttackingEnemy.transform.position).sqrMagnitude).Take(5);
            int attackDamage = 120;
            foreach (var enemyObject in allEnemies) {
                if (!GameBaseUnitScript.IsDead(enemyObject)) {
                    GameBaseUnitScript gameunitscript = enemyObject.GetComponent<GameBaseUnitScript>();
                    if(gameunitscript._isImmunity)
                        continue;
                    _gameUnitscript.TakeEnemyHealthDamage(enemyObject, attackDamage * gameunitscript._spellResistance, _gameUnitscript._attackType);
                    // The damage drops only after a hit, so skipped immune targets do not use up a
                    // step. Five hits deal 120, 100, 80, 60 and 40.
                    attackDamage -= 20;
                }
            }
        }
    }
}
