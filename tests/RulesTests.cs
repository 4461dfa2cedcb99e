/*
 * Checks the element matchup multiplier. A fresh ElementDatabase is given a three-entry table, and
 * FindElementValueModifier_Prototype is then queried with the defender's element first and the
 * skill's element second. The test expects 2 when the skill is strong against the defender, 0.5
 * when it is weak, 1 when neither list names the defender, and 0 when the defender's
 * ineffectiveAgainstSelf lists the skill's element, even if the skill is also strong against it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ElementDatabase;

namespace Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Copies each array into a new list, so every table entry owns its three lists; an empty
        /// array gives an empty list rather than null.
        /// </summary>
        static ElementProperties_Prototype Element(Elements element, Elements[] strong, Elements[] weak, Elements[] ineffective)
            => new ElementProperties_Prototype
            {
                element = element,
                strongAgainst = new List<Elements>(strong),
                weakAgainst = new List<Elements>(weak),
                ineffectiveAgainstSelf = new List<Elements>(ineffective),
            };

        [Fact]
        public void ElementModifierReadsStrongAndWeakFromTheSkillAndImmunityFromTheDefender()
        {
            EngineHost.Reset();
            var elements = new GameObject("Elements").AddComponent<ElementDatabase>();
            elements.elementProp_Prototype = new List<ElementProperties_Prototype>
            {
                Element(Elements.Fire, new[] { Elements.Nature }, new[] { Elements.Water }, new Elements[0]),
                Element(Elements.Crystal, new Elements[0], new Elements[0], new[] { Elements.Toxic }),
                Element(Elements.Toxic, new[] { Elements.Crystal }, new Elements[0], new Elements[0]),
            };

            Assert.Equal(2f, elements.FindElementValueModifier_Prototype(Elements.Nature, Elements.Fire));
            Assert.Equal(0.5f, elements.FindElementValueModifier_Prototype(Elements.Water, Elements.Fire));
            // Normal appears in neither of Fire's lists, so the neutral 1 comes back.
            Assert.Equal(1f, elements.FindElementValueModifier_Prototype(Elements.Normal, Elements.Fire));
            // Fire is not strong against itself, and a Nature skill has no entry of its own.
            Assert.Equal(1f, elements.FindElementValueModifier_Prototype(Elements.Fire, Elements.Nature));
            // Immunity wins over the attacker's strength.
            Assert.Equal(0f, elements.FindElementValueModifier_Prototype(Elements.Crystal, Elements.Toxic));
        }
    }
}
