/*
 * Declares an abstract BaseAbility subtype that adds nothing beyond a protected constructor.
 */
namespace KingdomDefense
{
    public abstract class AttackAbility : BaseAbility
    {
        protected AttackAbility()
        {
        }
    }
}
