using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Chance-based bash that stuns for 1 second and deals extra damage.
    /// </summary>
    class CreepBashAbility : ClubSmashAttackAbility
    {
        public CreepBashAbility()
        {
            
        }

        protected void Awake()
        {
        //set the path for the attacking target effect
        _multiParticleTargetEffectPath = "SpellParticles/L_Dizzy(click play)";

        _multiParticleTargetEffectCastTime = 1; //seconds

            //set the instantiate count of particle effect
			_multipleParticleTargetEffectCount = 1;
        }

        public override void Initialise()
        {
            base.Initialise();
            //Bug fix: In Level 9, the bosh attack is to hard
            //another scaling base on levels

            if (_gameManager._player._CurrentLevel > 20)
            {
                _extradamage = 150;
            }
            else if (_gameManager._player._CurrentLevel >= 16)
            {
                _extradamage = 100;
            }
            else if (_gameManager._player._CurrentLevel >= 9)
            {
                _extradamage = 50;
            }

        }

        protected override void Start()
        {
            // This runs after Initialise if Start comes later, and sets _extradamage back to 25,
            // overwriting the level bonus.
            base.Start();

            //set the variable base on the level spell document if any
            if (_spellDoc != null)
            {
                _disableTime = 1;
                _extradamage = 25; //damage when chance is success
                // The chance comes from the spell document when there is one, otherwise it is 15%.
                _chanceOfAttack = _spellDoc.ActualValueInPercentage; //in percentage
            }
            else
            {
                _disableTime = 1; //1 second
                _extradamage = 25; //damage when chance is success
                _chanceOfAttack = 15; //in percentage
            }
        }   
    }
}
