/*
 * Frost spell driven by mana. After a warm-up that starts at -2 seconds, an attack with full mana
 * empties the mana and hits every living enemy in the area list, ordered by distance to the
 * closest attacking enemy. Each non-immune target takes instant magic damage and may get a
 * damage-over-time value and extra duration. If a pooled effect exists for its index, that effect
 * sits on the target's head for 6 seconds before AssignedBackSpellFromTarget detaches it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KingdomDefense;
using System.Linq;

namespace KingdomDefense
{

    class BreathofFrostCastAbility : CastAbility
    {
        /// <summary>
        /// Awake runs before Start, so the base Start builds the default pool of 20 effects from
        /// this path with a 6-second lifetime.
        /// </summary>
        void Awake()
        {
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectBlueDragon_BuildInSpell";
            _multiParticleTargetEffectCastTime = 6f;
        }
        protected override void Start()
        {
            base.Start();
            // Sets 6 seconds again on the ParticleSystem of each pool object itself.
            foreach (var item in _multipleParticleOnTargetEffectObjectList)
            {
                var tmp = item.GetComponent<ParticleSystem>();
                tmp.startLifetime = 6.0f;
            }
        }
        public override void Initialise()
        {
            base.Initialise();
            // Replaces CastAbility's random delay with a fixed -2, so the first cast needs 2
            // seconds of ready time.
            _initialDelayCastSpell = -2f;
        }

        public override void ReadyInAttackIntervalStage()
        {
            // Counts ready time up toward 0; Attack casts only once the value is non-negative.
            _initialDelayCastSpell += Time.deltaTime;
        }
        public override void Attack()
        {
            if (_initialDelayCastSpell >= 0 && _gameUnitscript._currentMana >= _gameUnitscript._maxMana)
            {
                _gameUnitscript._currentMana = 0f;
                // Sorting by squared distance gives nearer targets the lower pool indexes. This
                // step reads _closestAttackingEnemy, so it must be set when a cast fires.
                List<GameObject> lists =
                    _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x)).OrderBy(x => (x.transform.position - _gameUnitscript._closestAttackingEnemy.transform.position).sqrMagnitude).ToList();
                for (var i = 0; i < lists.Count; ++i)
                {
                    var unitObj = lists[i];
                    // PlayParticle is broadcast, and a 1.2-second stop scheduled, once per target
                    // rather than once per cast.
                    _gameUnitscript.gameObject.BroadcastMessage("PlayParticle");
                    StartCoroutine(ResetAttackPartical(1.2f));
                    if (!GameBaseUnitScript.IsDead(unitObj))
                    {
                        GameBaseUnitScript currentUnit = unitObj.GetComponent<GameBaseUnitScript>();
                        if (currentUnit._isImmunity)
                        {
                            continue;
                        }
                        // Instant damage is 20 × level factor × spell resistance, for example 20 ×
                        // 1.4 × 1.0 = 28 in Normalx2 mode.
                        _gameUnitscript.TakeEnemyHealthDamage(unitObj, 20.0f*_spellDamageLevelModeFactor*currentUnit._spellResistance, AttackType.Magic);
                        // Only when the current damage per second is 5 or less is it replaced by
                        // 10 × resistance, with 6 seconds added to its duration. A target already
                        // above 5 keeps its values.
                        if (currentUnit._spelledDamagePerSecond < 5.0f)
                        {
                            currentUnit._spelledDamagePerSecond =10.0f*currentUnit._spellResistance;//counter when hit enemy
                            currentUnit._spelledDamagePerSecondNumberOfTimes += _multiParticleTargetEffectCastTime;

                        }
                        else if (currentUnit._spelledDamagePerSecond == 5.0f)
                        {
                            currentUnit._spelledDamagePerSecond = 10.0f * currentUnit._spellResistance;//counter when hit enemy
                            currentUnit._spelledDamagePerSecondNumberOfTimes += _multiParticleTargetEffectCastTime;
                        }
                        // Targets beyond the pool size still take damage but show no effect.
                        // Parenting makes the effect follow the enemy until the delayed call
                        // detaches it 6 seconds later.
                        if (i < _multipleParticleOnTargetEffectObjectList.Count &&_multipleParticleOnTargetEffectObjectList[i])
                        {
                            _multipleParticleOnTargetEffectObjectList[i].transform.position = currentUnit.GetHeadPosition();
                            _multipleParticleOnTargetEffectObjectList[i].transform.parent = currentUnit.gameObject.transform;
                            _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                            _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
                            StartCoroutine(GenericMethodVoidCallDelay(6, AssignedBackSpellFromTarget, _multipleParticleOnTargetEffectObjectList[i], i));
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Waits, then calls the ResetPosition hook and broadcasts StopParticle to end the cast
        /// particles.
        /// </summary>
        public IEnumerator ResetAttackPartical(float delay)
        {
            yield return new WaitForSeconds(delay);
            ResetPosition();
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }

    }
}
