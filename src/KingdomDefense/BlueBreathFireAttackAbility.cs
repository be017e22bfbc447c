/*
 * A breath spell that hits every living, non-immune enemy in the unit's area target list except
 * the closest attacker. Each victim takes 53 damage, scaled by the spell level factor and by its
 * spell resistance. Its move and attack speed are cut to at least −20%, and a pooled particle
 * plays at its head. Awake sets the effect path and the cast time, and the cast time also sets how
 * long the slows last.
 */
using UnityEngine;
using System.Linq;

namespace KingdomDefense {
    class BlueBreathFireAttackAbility : AttackAbility {

        protected void Awake() {
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectBlueDragon_BuildInSpell";
            _multiParticleTargetEffectCastTime = 4.5f;
            // The later assignment is the one that stays, so the slows below last 0.7.
            _multiParticleTargetEffectCastTime = 0.7f;
        }
       
        protected override void ExecuteSpellRoutine() {
            // Filtering out the closest attacker means this routine never damages it. Dead enemies
            // are also dropped before the loop.
            var allEnemies = _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy).ToList();
            for (int i = 0; i < allEnemies.Count; i++) {
                GameObject enemyObject = allEnemies[i];
                if (!GameBaseUnitScript.IsDead(enemyObject)) {
                    GameBaseUnitScript gameunitscript = enemyObject.GetComponent<GameBaseUnitScript>();
                    if(gameunitscript._isImmunity)
                        continue;
                    _gameUnitscript.TakeEnemyHealthDamage(enemyObject, 53 * _spellDamageLevelModeFactor * gameunitscript._spellResistance, _gameUnitscript._attackType);
                    // Reductions are negative numbers. A target that is already slowed harder, for
                    // example at −0.3, keeps its own slow and countdown. Only weaker slows are
                    // replaced.
                    if (gameunitscript._moveSpeedReduction > -0.2f) {
                        gameunitscript._moveSpeedReduction = -0.2f;
                        gameunitscript._moveSpeedReductionCountDown = _multiParticleTargetEffectCastTime;
                    }
                    if (gameunitscript._attackSpeedReduction > -0.2f) {
                        gameunitscript._attackSpeedReduction = -0.2f;
                        gameunitscript._attackSpeedReductionCountDown = _multiParticleTargetEffectCastTime;
                    }
                    // Particle i is paired with enemy i. Enemies beyond the pool size still take
                    // damage but show no effect, and destroyed pool entries are skipped.
                    if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i]) {
                        _multipleParticleOnTargetEffectObjectList[i].transform.position = gameunitscript.GetHeadPosition();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
                    }
                }
            }
        }
    }
}
