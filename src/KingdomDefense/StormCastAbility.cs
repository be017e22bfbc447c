using System.Collections;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace KingdomDefense
{
    /// <summary>
    /// Area lightning: when mana is full, strikes up to five living enemies nearest to the closest
    /// attacking enemy.
    /// </summary>
    class StormCastAbility : CastAbility
    {
        /// <summary>
        /// Ten pooled strike effects are prepared, but only the first five can be used because
        /// Take(5) caps the targets.
        /// </summary>
        protected void Awake()
        {
            //set the multiple target effect count to 10
            _multipleParticleTargetEffectCount = 10;

            //the path of the spell particle effect when cast on target
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectLightingStrike_BuildInSpell";

            //so that it will be removed after the time
            _multiParticleTargetEffectCastTime = 1.2f;
        }

        public override void ReadyInAttackIntervalStage()
        {
            _initialDelayCastSpell += Time.deltaTime;
        }

        public override void Attack()
        {
            if (_initialDelayCastSpell >= 0 && _currentMana >= _maxMana)
            {
                // Mana is spent before the targets are checked, so a cast with no valid target
                // still empties it.
                _currentMana = 0;

                //get the top 5 enemies closest to the closest attacking enemy
                List<GameObject> targetEnemies =
                    _gameUnitscript._attackingEnemyList.Where(x => !IsDead(x))
                    .OrderBy(z => (z.transform.position - _gameUnitscript._closestAttackingEnemy.transform.position).sqrMagnitude)
                    .Take(5)
                    .ToList();

                // Sorting happens before Take, so the five nearest are chosen, not the first five
                // in the list.
                for (int i = 0; i < targetEnemies.Count; i++)
                {
                    GameObject enemy = targetEnemies[i];

                    if (!IsDead(enemy))
                    {
                        GameBaseUnitScript enemyGameUnit = enemy.GetComponent<GameBaseUnitScript>();
                        if (enemyGameUnit._isImmunity)
                        {
                            // An immune enemy keeps its slot index, so its pooled effect stays
                            // unused for this cast.
                            continue;
                        }

                        //get the audio clip for thunder
                        AudioClip clip =
                            (AudioClip)Resources.Load("Audio/EarthShaker1", typeof(AudioClip));

                        
                        GameManager.PlayClipAt(clip, transform.position, 0.6f, 60);


                        //get the thunder storm effect so as to repeat the effect when there are more than 1 enemy
                        GameBaseUnitScript thunderGameUnitScript = enemy.GetComponent<GameBaseUnitScript>();
                        // The index guards against an effect pool shorter than the target list,
                        // and the null check skips destroyed effects.
                        if (i < _multipleParticleOnTargetEffectObjectList.Count)
                        {
                            if (_multipleParticleOnTargetEffectObjectList[i])
                            {
                                _multipleParticleOnTargetEffectObjectList[i].transform.position = thunderGameUnitScript.GetHeadPosition();
                                // Stop before Play restarts an effect that is still running from
                                // the last strike.
                                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
                            }
                        }

                        // Example: 65 * 1 * 0.85 = 55.25 per enemy at factor 1 and resistance
                        // 0.85.
                        _gameUnitscript.TakeEnemyHealthDamage(enemy, 65 * _spellDamageLevelModeFactor * thunderGameUnitScript._spellResistance, AttackType.Magic);

                    }
                }
            }
        }

        public IEnumerator ResetAttackPartical(float delay)
        {
            yield return new WaitForSeconds(delay);
            ResetPosition();

            //stop all the particle (in case on target effect is still not remove)
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }
    }
}
