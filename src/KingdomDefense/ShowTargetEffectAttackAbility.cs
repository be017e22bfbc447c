/*
 * Marks the spell mode as external and creates an elemental arrow effect under the unit's
 * EndTipGun child, which also serves as the source point before the position is reset.
 */
using UnityEngine;

namespace KingdomDefense
{
	class ShowTargetEffectAttackAbility : AttackAbilityWithTargetAndSourceEffect
	{
		public ShowTargetEffectAttackAbility()
		{
            
		}

        protected override void Start()
        {
            _spellDefaultMode = SpellDefaultMode.External;

            _spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/ElementalArrow"));
            _sourcePosGameObject = _gameUnitscript.transform.FindChild("EndTipGun").gameObject;
            _spellParticleGameObject.transform.parent = _sourcePosGameObject.transform;

            ResetPosition();
        }
	}
}
