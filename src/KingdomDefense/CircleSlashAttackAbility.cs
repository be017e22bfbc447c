/*
 * An area slash that hits every living, non-immune enemy in the area target list except the
 * closest attacker. Each victim takes a flat 33 normal damage, scaled by its spell resistance. One
 * of the pooled on-target particles is placed at each victim's head. Awake sets the effect path, a
 * one-second cast time and a pool size of 10.
 */
using UnityEngine;
using System.Linq;

namespace KingdomDefense {
    class CircleSlashAttackAbility : AttackAbility {
        public CircleSlashAttackAbility() {
        }

        protected void Awake() {
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectCircleSlash_BuildInSpell";
            _multiParticleTargetEffectCastTime = 1.0f;
            _multipleParticleTargetEffectCount = 10;
        }

        protected override void ExecuteSpellRoutine() {
            var allEnemies = _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy).ToList();
            // Next(4, 10) returns a value from 4 to 9, because the upper bound is exclusive.
            int index = GameBaseUnitScript.S_myRandom.Next(4, 10);
            for (int i = 0; i < allEnemies.Count; i++) {
                GameObject enemyObject = allEnemies[i];
                if (!GameBaseUnitScript.IsDead(enemyObject)) {
                    GameBaseUnitScript gameunitscript = enemyObject.GetComponent<GameBaseUnitScript>();
                    if (gameunitscript._isImmunity)
                        continue;
                    // With ten pooled effects, an eleventh enemy still takes damage but shows no
                    // particle.
                    if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i]) {
                        _multipleParticleOnTargetEffectObjectList[i].transform.position = gameunitscript.GetHeadPosition();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
                    }
                    _gameUnitscript.TakeEnemyHealthDamage(enemyObject, 33 * gameunitscript._spellResistance, AttackType.Normal);
                }
            }
        }
    }
}
