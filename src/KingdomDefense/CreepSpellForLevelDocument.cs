/*
 * Plain data holder for a creep's spells at one level: counts, a selected index, a flag and two
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;
using KingdomDefense;

namespace KingdomDefense
{
    public class CreepSpellForLevelDocument
    {
        public int PhysicalLevel;
        public int SpellNumber;
        public int SelectedSpellIndex;
        public bool RandomWithNone;
        public List<SpellDocument> SpellList = new List<SpellDocument>();
        public List<int> SelectedSpellIndexList = new List<int>();
    }
}
