/*
 * Builds a PlayerUnitScript on an inactive object in a cleared scene that has a "Floor"-tagged
 * object, sets its spell names, and then activates it so its wake-up code reads them. The tests
 * check which SpellManager and ability components appear.
 */
using System.Collections.Generic;
using System.Linq;
using KingdomDefense;
using UnityEngine;
using Xunit;

namespace KingdomDefense.Tests
{
    [Collection("Engine")]
    public class SpellManagerTests
    {
        // A unit made as the engine makes one: its fields set while inactive, then woken by SetActive.
        private static PlayerUnitScript MakeUnit(params string[] spells)
        {
            Engine.ClearScene();
            new GameObject("Floor").tag = "Floor";
            GameObject unit = new GameObject("Unit");
            unit.SetActive(false);
            PlayerUnitScript script = unit.AddComponent<PlayerUnitScript>();
            script._spellNameList = new List<string>(spells);
            unit.SetActive(true);
            return script;
        }

        [Fact]
        public void AwakeAddsOneAbilityPerKnownName()
        {
            // Of these six names, the second Bash adds nothing and the unknown name is skipped.
            // Immunity sets _isImmunity rather than adding a component. That leaves three
            // abilities in listed order, with Finishing Blow giving CriticalStrikeAttackAbility.
            PlayerUnitScript unit = MakeUnit("Bash", "Cleave Attack", "Bash", "No Such Spell", "Finishing Blow", "Immunity");

            SpellManager manager = unit.GetComponent<SpellManager>();
            Assert.NotNull(manager);
            Assert.Equal(new[] { typeof(BashAttackAbility), typeof(CleaveAttackAbitliy), typeof(CriticalStrikeAttackAbility) },
                unit.GetComponents<BaseAbility>().Select(a => a.GetType()).ToArray());
            Assert.Equal(3, manager._spells.Count);
            Assert.True(unit._isImmunity);
        }

        [Fact]
        public void NoSpellNamesMeansNoSpellManager()
        {
            // An empty name list yields neither a manager nor any ability.
            PlayerUnitScript unit = MakeUnit();

            Assert.Null(unit.GetComponent<SpellManager>());
            Assert.Empty(unit.GetComponents<BaseAbility>());
        }
    }
}
