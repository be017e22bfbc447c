/*
 * On a 5% roll, the unit deals 3000 normal damage to its closest living attacker and stuns it for
 * 1.5.
 */
using UnityEngine;

namespace KingdomDefense {
    class FinishingBlowAttackAbility : AttackAbility {

        protected override void ExecuteSpellRoutine() {
            int attack = GameBaseUnitScript.S_myRandom.Next(1, 101);
            // Rolls of 1 to 5 out of 1 to 100 succeed. Level 9 and every level from 19 upward
            // never trigger the blow.
            if (attack <= 5 && _gameManager._player._CurrentLevel != 9 && _gameManager._player._CurrentLevel < 19 && !GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                gameunitscript._disabledCountDown = 1.5f;
                _gameUnitscript.TakeEnemyHealthDamage(gameunitscript.gameObject, 3000, AttackType.Normal);
            }
        }
    }
}
