/*
 * Declares an abstract AttackAbility subtype that adds nothing beyond a protected constructor.
 */
namespace KingdomDefense
{
    public abstract class AttackAbilityWithCoolDown : AttackAbility
    {
        protected AttackAbilityWithCoolDown()
        {
        }
    }
}
