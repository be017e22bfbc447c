/*
 * Runs the base water sphere setup, then sets cast time to 30 and reset mana to 12.
 */
using UnityEngine;
using KingdomDefense;

namespace KingdomDefense
{
    class AdvancedWaterSphereCastAbility : WaterSphereCastAbitlity
    {
        protected override void Start()
        {
            base.Start();
            _castTime = 30;
            _resetManaValue = 12;
        }
    }
}
