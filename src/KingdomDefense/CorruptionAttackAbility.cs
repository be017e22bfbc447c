/*
 * Lowers the closest living, non-immune attacker's armour to −4 for 6. The effect is a blue fire
 * particle placed at the gun tip.
 */
using UnityEngine;

namespace KingdomDefense {
    class CorruptionAttackAbility : AttackAbilityWithTargetAndSourceEffect {

        protected override void Start() {
            // Start does not call base.Start. It only finds the effect and its source point by
            // model path and then resets the effect's position.
            _spellParticleGameObject = _gameUnitscript.transform.FindChild("elf demo/Cylinder010/EndTipGun/L_Blue_fire").gameObject;
            _sourcePosGameObject = _gameUnitscript.transform.FindChild("elf demo/Cylinder010/EndTipGun").gameObject;
            ResetPosition();
        }

        protected override void ExecuteSpellRoutine() {
            if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                if (gameunitscript._isImmunity)
                    return;
                // Because the test is >=, an existing −4 is refreshed to 6, while a stronger
                // reduction such as −5 is left alone.
                if (gameunitscript._armourReduction >= -4) {
                    gameunitscript._armourReductionCountDown = 6;
                    gameunitscript._armourReduction = -4;
                }
            }
        }
    }
}
