/*
 * While the attack-interval stage is ready, the unit keeps a particle playing, loses 5 of its own
 * health each second and gains attack speed as its health falls. Ending the stage stops the
 * particle.
 */
using UnityEngine;

namespace KingdomDefense {
    class BerserkAttackAbility : AttackAbility {
        protected float _timeDeltaTimeCount;
        protected float _timeCooldDownInterval = 1.0f;

        public override void EndAttackIntervalStage() {
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }

        public override void ReadyInAttackIntervalStage() {
            _gameUnitscript.gameObject.BroadcastMessage("PlayParticle");

            // Frame times add up until one second has passed, and then the counter restarts from
            // zero.
            _timeDeltaTimeCount += Time.deltaTime; 
            if (_timeDeltaTimeCount >= _timeCooldDownInterval) {
                _timeDeltaTimeCount = 0; 
                _gameUnitscript.TakeMyHealthDamage(5);
            }

            // The bands are checked from the lowest up. For example, 30 of 100 health gives 30,
            // which fails the 20 test and passes the 40 test, so the value is 0.6. Above 60 the
            // existing value is left as it was.
            if (_gameUnitscript._currentHealth * 100 / _gameUnitscript._maxHealth <= 20) {
                _gameUnitscript._attackSpeedExtra = 0.8f;
            } else if (_gameUnitscript._currentHealth * 100 / _gameUnitscript._maxHealth <= 40) {
                _gameUnitscript._attackSpeedExtra = 0.6f;
            } else if (_gameUnitscript._currentHealth * 100 / _gameUnitscript._maxHealth <= 60) {
                _gameUnitscript._attackSpeedExtra = 0.4f;
            }

            _gameUnitscript._attackSpeedCountDown = 15;
        }
    }
}
