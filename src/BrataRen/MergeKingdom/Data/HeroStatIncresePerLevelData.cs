/*
 * Per-hero-type stat growth entries, wrapped in a root list. Each entry holds per-level damage, HP
 * and power increments, the factors that turn HP and DPS into a power rating, a skill power
 * multiplier, the star-level cap, the attack speed and the affinity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.MergeKingdom.Data
{
    public class HeroStatsIncresePerLevelDataRoot
    {
        public List<HeroStatsIncresePerLevelData> root;
    }

    public class HeroStatsIncresePerLevelData
    {
        public GameObjectType heroType;
        public float addedDamagePerLevelUp;
        public float addedHpPerLevelUp;
        public int addedPowerPerLevelUp;
        public int maxStarLevel;
        public float heroPowerPerNormalisedHP;
        public float hpNormaliser;
        public float heroPowerPerDPS;
        public float attackSpeed;
        public float heroPowerSkillMultiplier;
        public string heroAffinity;
    }
}
