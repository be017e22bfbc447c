/*
 * A cleave that damages every living, non-immune enemy in the area target list except the closest
 * attacker. Each victim takes a flat 35 normal damage, scaled by its spell resistance. A pooled
 * particle is played at each victim's head. Awake sets the effect path, a one-second cast time and
 * ten pooled effects.
 */
using UnityEngine;
using System.Linq;

namespace KingdomDefense {
    class CleaveAttackAbitliy : AttackAbility {

        public CleaveAttackAbitliy() {
        }

        protected void Awake() {
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectCleaveAttack_BuildInSpell";
            _multiParticleTargetEffectCastTime = 1.0f;
            _multipleParticleTargetEffectCount = 10;
        }

        protected override void ExecuteSpellRoutine() {
            // Only enemies other than the closest attacker are hit here, and dead ones are
            // filtered out first.
            var allEnemies = _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy).ToList();
            for (int i = 0; i < allEnemies.Count; i++) {
                GameObject enemyObject = allEnemies[i];
                if (!GameBaseUnitScript.IsDead(enemyObject)) {
                    GameBaseUnitScript gameunitscript = enemyObject.GetComponent<GameBaseUnitScript>();
                    if(gameunitscript._isImmunity)
                        continue;
                    // Effect i goes with enemy i. Enemies past the tenth are still hit but show no
                    // particle.
                    if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i]) {
                        _multipleParticleOnTargetEffectObjectList[i].transform.position = gameunitscript.GetHeadPosition();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
                    }
                    // The base damage is a flat 35 before resistance; for example, a resistance of
                    // 0.8 gives 28.
                    _gameUnitscript.TakeEnemyHealthDamage(enemyObject, 35 * gameunitscript._spellResistance, AttackType.Normal);
                }
            }
        }
    }

}
