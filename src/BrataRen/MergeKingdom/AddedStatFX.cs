/*
 * Builds a multi-line summary of a hero's stat changes and writes it into a Text component on this
 * GameObject. DisplayStats puts the title first, then one line per stat in a fixed order from
 * AddLine, then an optional power line. It adds a Text component when the GameObject has none.
 * AddLine shows after minus before, so a drop carries its own minus sign.
 */
using System.Collections.Generic;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom
{
    /// <summary>
    /// The effect shown over a hero whose stats changed (e.g. after equipping gear): its text lists
    /// the title, each stat that changed with the change, and the power gained.
    /// </summary>
    public class AddedStatFX : MonoBehaviour
    {
        public void DisplayStats(string title, HeroStats preStats, HeroStats postStats, string addedPower, bool showUnchanged)
        {
            List<string> lines = new List<string> { title };
            AddLine(lines, "damage", preStats.totalFlatDamage, postStats.totalFlatDamage, showUnchanged);
            AddLine(lines, "hp", preStats.maxHP, postStats.maxHP, showUnchanged);
            AddLine(lines, "attack speed", preStats.attackSpeed, postStats.attackSpeed, showUnchanged);
            AddLine(lines, "armour", preStats.armour, postStats.armour, showUnchanged);
            AddLine(lines, "crit", preStats.critChance, postStats.critChance, showUnchanged);
            AddLine(lines, "block", preStats.blockChance, postStats.blockChance, showUnchanged);
            AddLine(lines, "skill damage", preStats.skillDamage, postStats.skillDamage, showUnchanged);
            // A null or empty addedPower adds no power line; any other value is shown as given
            // after the plus.
            if (!string.IsNullOrEmpty(addedPower))
            {
                lines.Add("power +" + addedPower);
            }

            Text text = GetComponent<Text>();
            if (text == null)
            {
                text = gameObject.AddComponent<Text>();
            }

            text.text = string.Join("\n", lines);
        }

        private static void AddLine(List<string> lines, string name, float before, float after, bool showUnchanged)
        {
            float change = after - before;
            // A stat that is equal before and after is left out unless showUnchanged is set, and
            // then it reads +0.
            if (change != 0f || showUnchanged)
            {
                // The invariant culture keeps a dot as the decimal separator, and 0.## drops
                // trailing zeros: armour 5 to 7.5 gives "armour +2.5", and 3 to 1 gives "armour
                // -2".
                lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}{2:0.##}", name, change >= 0f ? "+" : string.Empty, change));
            }
        }
    }
}
