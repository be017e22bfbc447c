/*
 * Tunes the inherited smash ability to a 1.5 disable time, 30 extra damage and a 25 chance.
 */
using UnityEngine;

namespace KingdomDefense
{
	class BashAttackAbility: ClubSmashAttackAbility
	{
		
		protected override void Start()
		{
			base.Start();		
			
			//set default values
			this._disableTime = 1.5f;
			this._extradamage = 30f;
			this._chanceOfAttack = 25f;
		}
	}
}
