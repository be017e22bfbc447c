/*
 * Creep ability that works once in Start. It spawns a green landing-shot particle at the avatar
 * plus an offset and, when a spell document is present, raises the unit's maximum health by that
 * fraction and refills health to the new maximum.
 */
using UnityEngine;

namespace KingdomDefense
{
    class CreepIncreaseHPAbility : BaseCreepAttackAbility
    {
        public CreepIncreaseHPAbility()
        {
            
        }

	    protected override void Start ()
	    {
            base.Start();

			_particleOffSet = new Vector3 (0, 0.5f, 1) + (_spellDoc != null ? _spellDoc.Offset () : Vector3.zero);

            //instantiate bomb
            this._spellParticleGameObject =
                (GameObject)Instantiate(Resources.Load("SpellParticles/LandingShotGreen"));

			Vector3 positionToSet = _gameUnitscript.GetAvatar().transform.position + _particleOffSet;

            _spellParticleGameObject.transform.position = positionToSet;
            _spellParticleGameObject.transform.parent = base.gameObject.transform;

            //set it as first sibling so that it is behind the Avatar
            _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();

            //increase the hit point
            if (_spellDoc != null)
            {
                // The bonus is truncated to int: 0.1 of 95 is 9.5, so max health becomes 104.
                _gameUnitscript._maxHealth += (int)(_spellDoc.ActualValueInDecimal * _gameUnitscript._maxHealth);
                // Current health is set to the raised maximum, which also heals any damage already
                // taken.
                _gameUnitscript._currentHealth = _gameUnitscript._maxHealth;
            }

	    }
    }
}
