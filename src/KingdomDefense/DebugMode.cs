/*
 * Three named debug settings, with None as the zero default value.
 */
namespace KingdomDefense
{
    public enum DebugMode
    {
        None,
        Disable,
        ShowAttack
    }
}
