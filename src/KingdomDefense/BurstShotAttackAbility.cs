/*
 * The unit fires bullet effects at up to two living, non-immune enemies nearest the closest
 * attacker, not counting that attacker. Each target takes half the unit's attack damage as normal
 * damage, scaled by its spell resistance. Start creates the two particle objects that the routine
 * reuses by index.
 */
using System;
using UnityEngine;
using System.Linq;

namespace KingdomDefense {
    class BurstShotAttackAbility : AttackAbility {
        private int enemyCount = 2;

        protected override void Start() {
            base.Start();
            _spellParticleGameObjectList.Add((GameObject)(GameObject.Instantiate(Resources.Load("SpellParticles/OnTargetEffectTurretBurstShotBullet"))));
            _spellParticleGameObjectList.Add((GameObject)(GameObject.Instantiate(Resources.Load("SpellParticles/OnTargetEffectTurretBurstShotBullet"))));
        }

        protected override void ExecuteSpellRoutine() {
            // The closest attacker must exist here, because its position is read for the ordering.
            // Squared distance orders the enemies the same way as true distance. Take(2) keeps the
            // index i at 0 or 1, which matches the two particles added in Start.
            var allEnemies = _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy && !x.GetComponent<GameBaseUnitScript>()._isImmunity).OrderBy(z => (z.transform.position - _gameUnitscript._closestAttackingEnemy.transform.position).sqrMagnitude).Take(2).ToList(); ;
            for (int i = 0; i < allEnemies.Count(); i++) {
                GameObject enemyObject = allEnemies[i];
                if (!GameBaseUnitScript.IsDead(enemyObject)) {
                    GameBaseUnitScript gameunitscript = enemyObject.GetComponent<GameBaseUnitScript>();
                    ParticleSystem ps = _spellParticleGameObjectList[i].GetComponent<ParticleSystem>();

                    ps.gameObject.transform.position = gameunitscript.GetHeadPosition();
                    ps.Stop();
                    ps.Play();

                    // For example, an attack damage of 40 gives 20, and a target with spell
                    // resistance 0.5 then takes 10.
                    float damage = _gameUnitscript.GetAttackDamage() * 0.5f;
                    _gameUnitscript.TakeEnemyHealthDamage(enemyObject, damage * gameunitscript._spellResistance, AttackType.Normal);
                }
            }
        }
    }
}
