using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Groups defense abilities under one type; it adds no behaviour.
    /// </summary>
    public abstract class DefenseAbility : BaseAbility
    {
        protected DefenseAbility()
        {
        }
    }
}
