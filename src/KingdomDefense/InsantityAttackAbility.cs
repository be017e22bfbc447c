/*
 * The ready stage uses _attackSpeedCountDown as a cooldown clock. When it is below −4, both the
 * attack-speed and armour countdowns restart at 25 and two particles play, and whenever it is
 * below zero the particles stop. While the armour countdown is positive, the spell routine raises
 * extra attack speed to at least 0.2 and extra armour to at least 10.
 */
using UnityEngine;

namespace KingdomDefense {
    class InsantityAttackAbility : AttackAbilityWithCoolDown {
        public override void EndAttackIntervalStage() {
        }

        public override void ReadyInAttackIntervalStage() {
            if (_gameUnitscript._attackSpeedCountDown < -4f) {
                int bonus = 25;
                _gameUnitscript._attackSpeedCountDown = bonus;
                _gameUnitscript._armourCountDown = bonus;
                _gameUnitscript.gameObject.BroadcastMessage("PlayParticle");
                _gameUnitscript.gameObject.BroadcastMessage("PlayParticle1");
            }

            // Straight after a restart to 25 this check fails, so the particles keep playing until
            // the countdown drops below zero again.
            if (_gameUnitscript._attackSpeedCountDown < 0f) {
                _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
                _gameUnitscript.gameObject.BroadcastMessage("StopParticle1");
            }
        }
        protected override void ExecuteSpellRoutine() {
            if (_gameUnitscript._armourCountDown > 0f) {

                if (_gameUnitscript._attackSpeedExtra < 0.2f) {
                    _gameUnitscript._attackSpeedExtra = 0.2f;
                }
                if (_gameUnitscript._armourExtra < 10f) {
                    _gameUnitscript._armourExtra = 10f;
                }
            }
        }
    }
}
