/*
 * Reuses the venom spear ability but turns off emission on its particle system after setup, so
 * later Play calls emit no particles.
 */
using UnityEngine;

namespace KingdomDefense
{
	public class ShowVenomSpearOnTargetEffect : VenomSpearAttackAbility
	{
		public ShowVenomSpearOnTargetEffect()
		{
			
		}

        void Awake()
        {
            
        }
        protected override void Start()
        {
            base.Start();
			var _particleEmission = _particleSystemComponent.emission;
			_particleEmission.enabled = false;
        }
  	}
}
