/*
 * Holds a resource name and a string field, with no behavior.
 */
using UnityEngine;
using KingdomDefense;

namespace KingdomDefense
{
    class BuildUnitButton
    {
        public string ResourceName { get; set; }

        public string test;
                            
    }
}
