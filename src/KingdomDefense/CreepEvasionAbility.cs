using UnityEngine;

namespace KingdomDefense
{
	/// <summary>
	/// Evasion chance comes from the spell document, or is 0 without one.
	/// </summary>
	class CreepEvasionAbility : EvasionAttackAbility
	{
		public CreepEvasionAbility()
        {
            
        }

		protected override void Start ()
		{
            base.Start();

            //if level spell docuement is not null
            //set the evasion chance to the provided value
			if (_spellDoc != null)
			{
				_evasionChance = _spellDoc.ActualValueInPercentage;
			}
            else
            {
            //if not just 0: there will be no evasion
                _evasionChance = 0;
            }
        }
	}
}
