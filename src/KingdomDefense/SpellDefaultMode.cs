/*
 * Two named spell settings, with None as the zero default value.
 */
namespace KingdomDefense
{
    public enum SpellDefaultMode
    {
        None,
        External
    }
}
