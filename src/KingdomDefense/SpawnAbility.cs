/*
 * Declares a concrete BaseAbility subtype that adds no members of its own.
 */
using KingdomDefense;

namespace KingdomDefense
{
    public class SpawnAbility : BaseAbility
    {

    }
}
