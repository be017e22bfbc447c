/*
 * Applies a frost debuff to the closest living, non-immune attacker: move speed is cut to −50% and
 * attack speed to −15%, each for 4.5. It then asks the unit's components to show a brief particle
 * effect.
 */
using UnityEngine;
using System.Collections;

namespace KingdomDefense {
    class ColdAttackAbility : AttackAbility {

        protected override void ExecuteSpellRoutine() {
            if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                if (gameunitscript._isImmunity)
                    return;
                if (gameunitscript._moveSpeedReduction > -0.5f) {
                    gameunitscript._moveSpeedReduction = -0.5f;
                    gameunitscript._moveSpeedReductionCountDown = 4.5f;
                }
                // As with the move slow, a stronger existing reduction is kept together with its
                // countdown.
                if (gameunitscript._attackSpeedReduction > -0.15f) {
                    gameunitscript._attackSpeedReduction = -0.15f;
                    gameunitscript._attackSpeedReductionCountDown = 4.5f;
                }
            }
            // This runs even when the target is dead, but not when the target is immune, because
            // that case returns early.
            _gameUnitscript.BroadcastMessage("ShowParticleEffectWithTimer", 0.1f);
        }

        public IEnumerator ShowParticleEffectForShortTime(float delay) {
            yield return new WaitForSeconds(delay);
            _gameUnitscript.BroadcastMessage("ShowParticleEffectWithTimer", 0.2f);
        }

    }
}
