/*
 * Uses the same gun-tip effect setup as the corruption spell. It slows the closest living,
 * non-immune attacker's movement to −40% and its attack speed to −15%, each for 4.5.
 */
using UnityEngine;

namespace KingdomDefense {
    class CrippleAttackAbility : AttackAbilityWithTargetAndSourceEffect {

        protected override void Start() {
            _spellParticleGameObject = _gameUnitscript.transform.FindChild("elf demo/Cylinder010/EndTipGun/L_Blue_fire").gameObject;
            _sourcePosGameObject = _gameUnitscript.transform.FindChild("elf demo/Cylinder010/EndTipGun").gameObject;
            ResetPosition();
        }

        protected override void ExecuteSpellRoutine() {
            if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                if (gameunitscript._isImmunity)
                    return;
                // Because the test is a strict >, an existing −0.4 slow keeps its own countdown.
                // Only weaker slows are replaced.
                if (gameunitscript._moveSpeedReduction > -0.4f) {
                    gameunitscript._moveSpeedReduction = -0.4f;
                    gameunitscript._moveSpeedReductionCountDown = 4.5f;
                }
                if (gameunitscript._attackSpeedReduction > -0.15f) {
                    gameunitscript._attackSpeedReduction = -0.15f;
                    gameunitscript._attackSpeedReductionCountDown = 4.5f;
                }
            }
        }
    }
}
