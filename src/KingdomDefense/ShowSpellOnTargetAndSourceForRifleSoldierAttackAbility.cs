/*
 * Sets up a rifle soldier's bullet and hit effects. It finds the muzzle unless a source was
 * already assigned, then creates the electric bullet and the gunshot hit effect and parents both
 * under the muzzle. The hit effect lives for half a hit interval.
 */
using UnityEngine;

namespace KingdomDefense
{
	class ShowSpellOnTargetAndSourceForRifleSoldierAttackAbility : AttackAbilityWithTargetAndSourceEffect
	{
		public ShowSpellOnTargetAndSourceForRifleSoldierAttackAbility()
		{
			
		}

		protected override void Start()
		{
            if (_sourcePosGameObject == null) {
                _sourcePosGameObject = _gameUnitscript.gameObject.transform.FindChild(
                    "MotusMan_v3/Root/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/RH_WP/M4_Rifle_01/EndTipGun").gameObject;
			}
            _spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/EletricBallBullet"));
			// The bullet is reset before parenting, so it starts at the source point.
			ResetPosition();
			_spellParticleGameObject.transform.parent = _sourcePosGameObject.transform;
            _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();

			_spellParticleOnTargetEffect = (GameObject)Instantiate(Resources.Load("SpellParticles/OnTargetEffectGunShotBullet"));
			_spellParticleOnTargetEffect.transform.parent = _sourcePosGameObject.gameObject.transform;
            _spellParticleOnTargetEffect.GetComponent<ParticleSystem>().startLifetime = _gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2;
		}
   	}
}
