/*
 * Adds aura fields to BaseAbility, and each Initialise runs the base reset and sets the one-second
 * check flag back to true.
 */
namespace KingdomDefense
{
    public class AuraAblity : BaseAbility
    {
        public float _CheckSpellDurability;
        protected float _auraRate;
        protected float _armour;
        public bool _allowCheckForEvery1SecInterval = true;
        public override void Initialise()
        {
            base.Initialise();
            _allowCheckForEvery1SecInterval = true;
        }
    }
}
