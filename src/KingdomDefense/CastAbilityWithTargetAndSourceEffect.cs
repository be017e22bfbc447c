using System.Linq;
using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Base for spells whose particle flies from the caster to one enemy and then hits it.
    /// </summary>
    public abstract class CastAbilityWithTargetAndSourceEffect : CastAbility
    {
        
        public GameObject _sourcePosGameObject;
        protected float _timeToHitTarget;
        protected Vector3 _currentEnemyPosition;
        protected Vector3 _sourceVectorOffset = Vector3.zero;

        protected float ElapsedTime;
        protected Vector3 _Targetdistance;
        protected GameObject _spellParticleOnTargetEffect;

        protected bool _isCompleteAttack = true;
        /// <summary>
        /// At 60 units per second, a 1-second flight covers most distances, so the particle usually
        /// arrives before FinishTime.
        /// </summary>
        protected float _moveSpeed = 60.0f; //in meter per second
        protected float FinishTime = 1; //in second
        protected bool isAttackAvaiableToTrigger = true; 

        public override void Initialise()
        {
            base.Initialise();

            //set the position of the lighting effect
            ResetPosition();
        }

        public override void ReadyInAttackIntervalStage()
        {
            base.ReadyInAttackIntervalStage();

            // Picks the first living enemy and starts the flight only when the delay has run out
            // and mana is full.
            if (_initialDelayCastSpell >= 0 && _gameUnitscript._currentMana >= _gameUnitscript._maxMana)
            {
                //get the target enemy
                _targetEnemy = _gameUnitscript._aoespelltargetEnemyList.Where(x => !IsDead(x)).FirstOrDefault();

                if (!IsDead(_targetEnemy))
                {
                    // Both flags change together; FixedUpdate works only while _isAttack is true
                    // and _isCompleteAttack is false.
                    _isAttack = true;
                    _isCompleteAttack = false;
                }
            }
        }

        /// <summary>
        /// Uses Time.deltaTime, which Unity returns as the fixed step inside FixedUpdate.
        /// </summary>
        protected override void FixedUpdate()
        {
            //if it is attack
            if (_isAttack && !_isCompleteAttack)
            {
                //add the elapsed time
                ElapsedTime += Time.deltaTime;

                //get the target enemy
                if (!IsDead(_targetEnemy))
                {
                    // Mana is held at 0 on every step while the target lives, so it cannot refill
                    // in flight.
                    _gameUnitscript._currentMana = 0;

                    GameBaseUnitScript enemyGameUnit = _targetEnemy.GetComponent<GameBaseUnitScript>();
                    // If the target dies, the particle keeps flying to its last known head
                    // position.
                    _currentEnemyPosition = enemyGameUnit.GetHeadPosition();
                }

                //move the particle towards at the enemy
                _spellParticleGameObject.transform.position =
                    Vector3.MoveTowards(_spellParticleGameObject.transform.position,
                                        _currentEnemyPosition,
                                        _moveSpeed * Time.deltaTime);


                //if the finish time is reached
                if (ElapsedTime >= FinishTime)
                {

                    //deal the damage using the child class specific implementation
                    DoDamage();

                    //attach the specific effect to the target
                    ShowExtraEffectOnTarget(_targetEnemy);

                    //reset the elapsed time
                    ElapsedTime = 0;

                    //reset the target enemy
                    _targetEnemy = null;

                    //show the effect the target effect
                    if (_spellParticleOnTargetEffect)
                    {
                        // The impact effect plays at the last known position, since _targetEnemy
                        // is already cleared.
                        _spellParticleOnTargetEffect.transform.position = _currentEnemyPosition;

                        //play the on target lighting effect
                        _spellParticleOnTargetEffect.GetComponent<ParticleSystem>().Stop();
                        _spellParticleOnTargetEffect.GetComponent<ParticleSystem>().Play();

                    }

                    _isAttack = false;
                    _isCompleteAttack = true;

                    //back to the origianl position after the spell cast time
                    StartCoroutine(ResetPosition(_spellParticleCastTime));

                }
            }
        }

        /// <summary>
        /// Subclasses apply their own damage and status effects here; the base does nothing.
        /// </summary>
        protected virtual void DoDamage()
        {
            //children class will have thier own implementation
            //eg : some will have stun, some will have poison etc
        }

        protected override void ResetPosition()
        {
            //set the position of lighting effect
            Vector3 positionToBeSet = _sourcePosGameObject.transform.position + _sourceVectorOffset;

            // Resetting the position also cancels any flight that is in progress.
            _isCompleteAttack = true;
            _isAttack = false;

            _spellParticleGameObject.transform.position = positionToBeSet;
        }

        public override void UnitDead()
        {
            if (_spellParticleGameObject.activeSelf)
            {
                _spellParticleGameObject.SetActive(false);
            }

        }  
        
        protected virtual void ShowExtraEffectOnTarget(GameObject target)
        {
            //implementation is at the child class     
        }
    }
}
