/*
 * Launches a single spell particle from a source point toward the owner's closest enemy, and plays
 * an optional impact effect when the flight time ends. FixedUpdate runs as a small state machine
 * on _isAttack and _isCompleteAttack. A start step locks on the target and sets the speed and
 * FinishTime. Later steps move the particle toward the target's head. An impact, or the loss of a
 * target, calls ResetPosition, which returns the particle and clears both flags.
 */
using System.Collections;
using UnityEngine;

namespace KingdomDefense
{
    public abstract class AttackAbilityWithTargetAndSourceEffect : AttackAbility
    {
        protected Vector3 _sourceVectorOffset = Vector3.zero;
        //Source of spell
        protected GameObject _sourcePosGameObject;
        protected bool _isCompleteAttack = true;
        /// <summary>
        /// This value is used only until the first target is locked on; after that it is replaced
        /// by the computed speed.
        /// </summary>
        protected float _moveSpeed = 60;

        protected float _timeToHitTarget;
        protected Vector3 _currentEnemyPosition; //location of enemy
        protected bool isAttackAvaiableToTrigger = true;
        protected float ElapsedTime;
        protected float FinishTime;
        protected Vector3 _Targetdistance;
        protected GameObject _spellParticleOnTargetEffect;

        protected AttackAbilityWithTargetAndSourceEffect()
        {

        }

        protected override void Start()
        {
            base.Start();
        }

        public override void Initialise()
        {
            base.Initialise();
            _isCompleteAttack = true;
        }

        protected override void FixedUpdate()
        {
            if (_isAttack)
            {
                // Shot in flight: if the target dies, the particle keeps heading to the last
                // recorded head position.
                if (!_isCompleteAttack)
                {
                    ElapsedTime += Time.deltaTime;
                    if (!GameBaseUnitScript.IsDead(_targetEnemy))
                    {
                        var target = _targetEnemy.GetComponent<GameBaseUnitScript>();
                        _currentEnemyPosition = target.GetHeadPosition();
                    }
                    _spellParticleGameObject.transform.position = Vector3.MoveTowards(_spellParticleGameObject.transform.position, _currentEnemyPosition,
                        _moveSpeed * Time.deltaTime);
                    if (ElapsedTime >= FinishTime)
                    {
                        ElapsedTime = 0f;
                        FinishTime = 0f;
                        // Clearing the target makes the next start step treat the closest enemy as
                        // new, so speed and FinishTime are recomputed for every shot.
                        _targetEnemy = null;
                        // The impact effect is optional; Unity's object check skips it when it is
                        // missing or destroyed.
                        if (_spellParticleOnTargetEffect)
                        {
                            _spellParticleOnTargetEffect.transform.position = _currentEnemyPosition;
                            _spellParticleOnTargetEffect.GetComponent<ParticleSystem>().Stop();
                            _spellParticleOnTargetEffect.GetComponent<ParticleSystem>().Play();
                        }
                        ResetPosition();
                    }
                }
                else if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy))
                {
                    // Speed makes the trip from the source take half an attack interval. For
                    // example, 8 units at 1 second per hit gives 8 / 0.5 = 16 units per second.
                    // FinishTime is that same half interval.
                    if (_targetEnemy != _gameUnitscript._closestAttackingEnemy)
                    {
                        _moveSpeed = Vector3.Distance(_sourcePosGameObject.transform.position, _gameUnitscript._closestAttackingEnemy.transform.position) /
                                     (_gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2f);
                        _targetEnemy = _gameUnitscript._closestAttackingEnemy;
                        ElapsedTime = 0f;
                        FinishTime = _gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2f;
                        _Targetdistance = _gameUnitscript._closestAttackingEnemy.transform.position - _sourcePosGameObject.transform.position;
                    }
                    var target = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                    _currentEnemyPosition = target.GetHeadPosition();
                    // The start step also counts as the first step of flight.
                    ElapsedTime += Time.deltaTime;
                    _spellParticleGameObject.transform.position = Vector3.MoveTowards(_spellParticleGameObject.transform.position, _currentEnemyPosition,
                        _moveSpeed * Time.deltaTime);
                    _isCompleteAttack = false;
                    // If the elapsed time already meets FinishTime, the shot ends here without the
                    // impact effect.
                    if (ElapsedTime >= FinishTime)
                    {
                        ElapsedTime = 0f;
                        _isCompleteAttack = true;
                        _isAttack = false;
                        ResetPosition();
                    }
                }
                else if (GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy) && _isCompleteAttack)
                {
                    _isAttack = false;
                    ResetPosition();
                }
            }
            else
            {
                // When not attacking, the particle is returned to the source only if no shot is
                // mid-flight.
                if (_isCompleteAttack)
                {
                    _isAttack = false;
                    ResetPosition();
                }
            }
        }

        /// <summary>
        /// This is a coroutine and runs only when started with StartCoroutine; after the delay it
        /// forces the attack to finish and sends the particle home.
        /// </summary>
        public IEnumerator SetIsCompleteAttackDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _isCompleteAttack = true;
            _isAttack = false;
            ResetPosition();
        }

        protected override void ResetPosition()
        {
            // The particle waits at the source plus _sourceVectorOffset, and the stored enemy
            // position is cleared.
            var newVector = _sourcePosGameObject.transform.position + _sourceVectorOffset;
            _isCompleteAttack = true;
            _isAttack = false;
            _spellParticleGameObject.transform.position = newVector;
            _currentEnemyPosition = Vector3.zero;
        }

        /// <summary>
        /// Base cleanup runs first; the particle is returned only when no shot is in flight.
        /// </summary>
        public override void CompleteLevel()
        {
            base.CompleteLevel();
            if (_isCompleteAttack)
            {
                ResetPosition();
            }
        }
    }
}
