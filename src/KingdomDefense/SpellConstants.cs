/*
 * Declares an empty class that has only a public parameterless constructor.
 */
namespace KingdomDefense
{
  class SpellConstants
  {
    public SpellConstants()
    {
    }
  }
}
