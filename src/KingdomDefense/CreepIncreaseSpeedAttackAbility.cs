/*
 * Creep ability that spawns a cyan landing-shot particle at the avatar in Start. On each
 * attack-interval stage it raises its own unit's extra attack speed to the spell document's value
 * with a two-second countdown.
 */
using UnityEngine;

namespace KingdomDefense
{
    class CreepIncreaseSpeedAttackAbility : BaseCreepAttackAbility
    {
        public CreepIncreaseSpeedAttackAbility()
        {
            
        }

	    protected override void Start ()
	    {
            base.Start();

			_particleOffSet = new Vector3 (0, 0.5f, 1) + (_spellDoc != null ? _spellDoc.Offset () : Vector3.zero);

            //instantiate bomb
            _spellParticleGameObject =
                (GameObject)Instantiate(Resources.Load("SpellParticles/LandingShotCyan"));

			Vector3 positionToSet = _gameUnitscript.GetAvatar().transform.position + _particleOffSet;

	        _spellParticleGameObject.transform.position = positionToSet;
	        _spellParticleGameObject.transform.parent = base.gameObject.transform;

            //set it as first sibling so that it is behind the Avatar
	        _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();
	    }

	    public override void ReadyInAttackIntervalStage()
	    {
	        base.ReadyInAttackIntervalStage();

            //set the attack speed extra and count down
            if (_spellDoc != null)
            {
                // This only raises the value. A current extra of 0.1 against a document value of
                // 0.25 becomes 0.25 and the countdown restarts at 2. Once the two are equal,
                // further calls leave both the value and the countdown untouched.
                if (_gameUnitscript._attackSpeedExtra < _spellDoc.ActualValueInDecimal)
                {
                    _gameUnitscript._attackSpeedExtra = _spellDoc.ActualValueInDecimal;
                    _gameUnitscript._attackSpeedCountDown = 2.0f;
                }
            }                 
	    }
	}
}
