/*
 * Fires one projectile particle per target from a shared source point at up to _attackTargetNumber
 * enemies at once, and plays an impact effect at each target when its flight time runs out.
 * FixedUpdate switches between two phases held in _isCompleteAttack. While it is true and the
 * owner's closest enemy is alive, a volley is formed by choosing targets and enabling matching
 * particles. While it is false, the particles home in on their targets until half the owner's
 * seconds-per-hit has passed. The target, position, particle, impact-effect and timer lists are
 * matched by index, so slot i of each list belongs to the same shot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace KingdomDefense
{
    public abstract class AttackAbilityWithMultipleTargetsAndSourceEffect : AttackAbility
    {
        #region data

        /// <summary>
        /// Maximum targets per volley; the selection step tops the target list up to this count.
        /// </summary>
        protected int _attackTargetNumber = 1;

        protected bool _isCompleteAttack = true;
        protected float FinishTime;
        //Source of spell
        protected GameObject _sourcePosGameObject;
        /// <summary>
        /// A slot whose enemy dies keeps its final head position here, so its impact still plays at
        /// that spot.
        /// </summary>
        protected List<Vector3> _currentEnemyPositionList = new List<Vector3>(); //location of enemy
        protected List<GameObject> _particleOnTargetEffectList = new List<GameObject>();

        protected float _moveSpeed;
        protected List<GameObject> _targetEnemyList = new List<GameObject>();
        /// <summary>
        /// Per-slot flight timers. There are five entries, so a volley may not use more than five
        /// slots, and each index must also exist in the particle and impact-effect lists.
        /// </summary>
        public List<float> _elapseTimeList = new List<float> {0f, 0f, 0f, 0f, 0f};

        #endregion

        #region funtion

        public override void Initialise()
        {
            base.Initialise();
            _isCompleteAttack = true;
        }

        protected override void FixedUpdate()
        {
            if (_isAttack)
            {
                if (!_isCompleteAttack)
                {
                    for (var index = 0; index < _targetEnemyList.Count; index++)
                    {
                        var targetEnemy = _targetEnemyList[index];
                        var spellParticle = _spellParticleGameObjectList[index];
                        // A dead target is no longer followed, so its particle stops moving while
                        // its timer keeps running.
                        if (!GameBaseUnitScript.IsDead(targetEnemy))
                        {
                            _currentEnemyPositionList[index] = targetEnemy.GetComponent<GameBaseUnitScript>().GetHeadPosition();
                            // Speed is set so the trip from the source to the head takes half an
                            // attack interval. For example, 6 units with 1.2 seconds per hit gives
                            // 6 / 0.6 = 10 units per second.
                            _moveSpeed = Vector3.Distance(_sourcePosGameObject.transform.position, _currentEnemyPositionList[index]) /
                                         (_gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2f);
                            FinishTime = _gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2f;
                            spellParticle.transform.position = Vector3.MoveTowards(spellParticle.transform.position, _currentEnemyPositionList[index],
                                _moveSpeed * Time.deltaTime);
                        }
                        _elapseTimeList[index] += Time.deltaTime;

                        if (_elapseTimeList[index] >= FinishTime)
                        {
                            // The impact effect is moved to the slot's last known position and
                            // restarted with Stop and then Play, so it replays even if it is still
                            // running.
                            _particleOnTargetEffectList[index].transform.position = _currentEnemyPositionList[index];
                            _particleOnTargetEffectList[index].GetComponent<ParticleSystem>().Stop();
                            _particleOnTargetEffectList[index].GetComponent<ParticleSystem>().Play();
                            _elapseTimeList.ForEach(xsens => xsens = 0f);
                            // Only this slot's timer is zeroed here; the parameterless overload is
                            // what sends particles back to the source.
                            ResetPosition(index);
                            // The whole volley resets once the last slot fires.
                            if (index + 1 == _targetEnemyList.Count)
                                ResetPosition();
                        }
                    }
                }
                else if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy))
                {
                    // Selection phase: enemies that died since the last volley are dropped first,
                    // so their slots can be refilled.
                    _targetEnemyList.RemoveAll(x => GameBaseUnitScript.IsDead(x));
                    // The owner's closest enemy gets first claim on a free slot. With room for 3
                    // and an empty list, it takes slot 0 and the next step fills the other 2.
                    if (_targetEnemyList.Count < _attackTargetNumber && !_targetEnemyList.Contains(_gameUnitscript._closestAttackingEnemy))
                    {
                        _targetEnemyList.Add(_gameUnitscript._closestAttackingEnemy);
                        FinishTime = _gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2f;
                    }

                    if (_targetEnemyList.Count < _attackTargetNumber)
                    {
                        // Remaining slots go to living enemies in the owner's area list that are
                        // not already targeted, nearest to the closest enemy first.
                        _targetEnemyList.AddRange(
                            _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x) && x != _gameUnitscript._closestAttackingEnemy && !_targetEnemyList.Contains(x))
                                .OrderBy(z => (z.transform.position - _gameUnitscript._closestAttackingEnemy.transform.position).sqrMagnitude)
                                .Take(_attackTargetNumber - _targetEnemyList.Count)
                                .ToList());
                    }

                    // With fewer targets than slots, only the first Count particles are shown, so
                    // no shot flies without a target. Otherwise every particle is switched on.
                    if (_targetEnemyList.Count < _attackTargetNumber)
                    {
                        for (var index = 0; index < _spellParticleGameObjectList.Count; index++)
                        {
                            if (index < _targetEnemyList.Count)
                            {
                                _spellParticleGameObjectList[index].SetActive(true);
                            }
                            else
                            {
                                _spellParticleGameObjectList[index].SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        _spellParticleGameObjectList.ForEach(x =>
                        {
                            if (!x.activeInHierarchy)
                            {
                                x.SetActive(true);
                            }
                        });
                    }

                    // Positions are rebuilt in target order, so index i here matches target i
                    // during the flight phase.
                    _currentEnemyPositionList.Clear();
                    _currentEnemyPositionList.AddRange(_targetEnemyList.Select(x => x.GetComponent<GameBaseUnitScript>().GetHeadPosition()));
                    _isCompleteAttack = false;
                }
                else
                {
                    // There is no living closest enemy, so the attack ends and all particles
                    // return to the source.
                    _isAttack = false;
                    ResetPosition();
                }
            }
            else
            {
                ResetPosition();
            }
        }

        protected void ResetPosition(int index)
        {
            var spellParticle = _spellParticleGameObjectList[index];
            var newVector = ((MonoBehaviour)_gameUnitscript).gameObject.transform.position;
            _elapseTimeList[index] = 0f;
        }

        /// <summary>
        /// Ends any volley: clears both phase flags, moves every particle to the source and zeroes
        /// every timer.
        /// </summary>
        protected override void ResetPosition()
        {
            _isCompleteAttack = true;
            _isAttack = false;
            foreach (var spellParticle in _spellParticleGameObjectList)
            {
                var newVector = ((MonoBehaviour)_gameUnitscript).gameObject.transform.position;
                spellParticle.transform.position = _sourcePosGameObject.transform.position;
            }
            _elapseTimeList.ForEach(xsens => xsens = 0f);
            for (var i = 0; i < _elapseTimeList.Count; i++)
            {
                _elapseTimeList[i] = 0f;
            }
        }

        /// <summary>
        /// Resets first, then reactivates every particle (selection may have hidden some) and
        /// forgets all targets.
        /// </summary>
        public override void CompleteLevel()
        {
            ResetPosition();
            base.CompleteLevel();
            foreach (var spellParticle in _spellParticleGameObjectList)
            {
                spellParticle.SetActive(true);
            }
            _targetEnemyList.Clear();
        }

        #endregion
    }
}
