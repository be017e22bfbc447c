/*
 * A breath spell that hits every living, non-immune enemy in the area target list except the
 * closest attacker. Each victim's move speed is cut to at least −30% and its attack speed to at
 * least −20%. Each victim also takes a flat 60 magic damage, scaled by spell resistance, and one
 * of ten pooled particles plays at its head. Awake sets the pool size, the effect path and the
 * cast time, and the cast time is also the slow duration.
 */
using UnityEngine;
using System.Linq;

namespace KingdomDefense {
    class DeathBreathAttackAbility : AttackAbility {
        public DeathBreathAttackAbility() {
        }
        protected void Awake() {
            _multipleParticleTargetEffectCount = 10;
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectGreenDragon_BuildInSpell";
            _multiParticleTargetEffectCastTime = 4.5f;
            // The later assignment is the one that stays, so the slows last 0.7.
            _multiParticleTargetEffectCastTime = 0.7f;
        }

        protected override void ExecuteSpellRoutine() {
            // The closest attacker and dead enemies are removed before the loop, so neither is
            // damaged here.
            var allEnemies = _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy).ToList();
            for (int i = 0; i < allEnemies.Count; i++) {
                GameObject enemyObject = allEnemies[i];
                if (!GameBaseUnitScript.IsDead(enemyObject)) {
                    GameBaseUnitScript gameunitscript = enemyObject.GetComponent<GameBaseUnitScript>();
                    if(gameunitscript._isImmunity)
                        continue;
                    // A target that is already slowed more strongly, for example at −0.4, keeps
                    // that slow and its countdown.
                    if (gameunitscript._moveSpeedReduction > -0.3f) {
                        gameunitscript._moveSpeedReduction = -0.3f;
                        gameunitscript._moveSpeedReductionCountDown = _multiParticleTargetEffectCastTime;
                    }
                    if (gameunitscript._attackSpeedReduction > -0.2f) {
                        gameunitscript._attackSpeedReduction = -0.2f;
                        gameunitscript._attackSpeedReductionCountDown = _multiParticleTargetEffectCastTime;
                    }
                    // Unlike the blue breath spell, no level factor is applied, so a resistance of
                    // 0.5 gives 30 damage.
                    _gameUnitscript.TakeEnemyHealthDamage(enemyObject, 60 * gameunitscript._spellResistance, AttackType.Magic);
                    if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i]) {
                        _multipleParticleOnTargetEffectObjectList[i].transform.position = gameunitscript.GetHeadPosition();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play();
                    }
                }
            }
        } 
    }
}
