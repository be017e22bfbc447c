/*
 * Creep ability that gives its own unit life steal and spawns a green landing-shot particle in
 * Start. Start and Initialise each write the same life-steal value and a countdown of 1000, so the
 * value is in place whichever of them runs. Without a spell document, a default one with 0.1 is
 * created.
 */
using UnityEngine;

namespace KingdomDefense
{
    class CreepLifeStealAttackAbility : BaseCreepAttackAbility
    {
        public CreepLifeStealAttackAbility()
        {
            
        }

	    protected override void Start()
	    {
            base.Start();

	        _particleOffSet = new Vector3(0, 0.5f, 1) + (_spellDoc != null ? _spellDoc.Offset() : Vector3.zero);

	        //instantiate bomb
	        _spellParticleGameObject =
	            (GameObject) Instantiate(Resources.Load("SpellParticles/LandingShotGreen"));

	        Vector3 positionToSet = _gameUnitscript.GetAvatar().transform.position + _particleOffSet;

	        _spellParticleGameObject.transform.position = positionToSet;
	        _spellParticleGameObject.transform.parent = base.gameObject.transform;

	        //set it as first sibling so that it is behind the Avatar
	        _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();

            //set the life steal value
            if (_spellDoc == null)
	        {
                // The created document stays in _spellDoc, so the second of Start or Initialise
                // reuses its 0.1 instead of creating another.
                _spellDoc = new SpellDocument();
                _spellDoc.ActualValueInDecimal = .1f;
            }

	        _gameUnitscript._lifeSteal = _spellDoc.ActualValueInDecimal;
	        _gameUnitscript._lifeStealCountDown = 1000;

        }

        public override void Initialise()
        {
            base.Initialise();

            //set the life steal value
            if (_spellDoc == null)
            {
                _spellDoc = new SpellDocument();
                _spellDoc.ActualValueInDecimal = .1f;
            }

            _gameUnitscript._lifeSteal = _spellDoc.ActualValueInDecimal;
            _gameUnitscript._lifeStealCountDown = 1000;
        }
	}
}
