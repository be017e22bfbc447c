/*
 * Uses the plane's existing particle holder under the gun tip as the travelling effect, takes the
 * gun tip as its source point, and sets the travel speed to 20.
 */
using UnityEngine;

namespace KingdomDefense
{
	class ShowSourceAndTargetEffectAttackAbility : AttackAbilityWithTargetAndSourceEffect
	{
		public ShowSourceAndTargetEffectAttackAbility()
		{
			
		}

		protected override void Start()
		{
			base.Start();
            _spellParticleGameObject = _gameUnitscript.transform.FindChild("DroidPlane/EndTipGun/DroidPlaneParticleHolder").gameObject;
            _sourcePosGameObject = _gameUnitscript.transform.FindChild("DroidPlane/EndTipGun").gameObject;

            ResetPosition();
            _moveSpeed = 20f;
		}
	}
}
