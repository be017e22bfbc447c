/*
 * During the ready stage, the unit loses 5 of its own health each second. Whenever its extra
 * attack speed is below 0.2, it is raised to 0.2 for 7.5 and a particle starts. Ending the stage
 * stops the particle.
 */
using UnityEngine;

namespace KingdomDefense {
    class FrenzyAttackAbitliy : AttackAbility {
        protected float _timeDeltaTimeCount;
        protected float _timeCooldDownInterval = 1.0f;

        public override void EndAttackIntervalStage() {
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }

        public override void ReadyInAttackIntervalStage() {
            base.ReadyInAttackIntervalStage();
            // Frame times add up until one second has passed, and then the counter restarts from
            // zero.
            _timeDeltaTimeCount += Time.deltaTime; 
            if (_timeDeltaTimeCount >= _timeCooldDownInterval) {
                _timeDeltaTimeCount = 0; 
                _gameUnitscript.TakeMyHealthDamage(5);
            }

            // Only extra speed below 0.2 is raised, so a bigger boost from elsewhere is not
            // lowered. The particle restarts only when a boost is applied.
            if (_gameUnitscript._attackSpeedExtra < 0.2f) {
                _gameUnitscript.gameObject.BroadcastMessage("PlayParticle");
                _gameUnitscript._attackSpeedExtra = 0.2f;
                _gameUnitscript._attackSpeedCountDown = 7.5f;
            }
        }
    }
}
