/*
 * Hero data: each hero kind (HeroData), its rarity, promotion, level, star and skill tables, its
 * combat base (CombatData), and the computed values (HeroStats, HeroCalculationData).
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    /// <summary>
    /// A hero kind: heroType is the type of its hut in the world; the pedestal collects its stones
    /// until it cracks open.
    /// </summary>
    public class HeroData
    {
        public GameObjectType heroType;
        public string heroPedestalId;
        public string heroCrackedPedestal;
        public string heroStoneId;
        public string rarityId;
        public int pedestalCharges;
        public string heroEpicImage;
    }

    public class HeroRarityData
    {
        public string id;
        public string displayText;
        public string imagePath;
        public string frameColor;
        public string textColor;
    }

    /// <summary>
    /// Promotion step of a hero type: its quality badge and stat multiplier.
    /// </summary>
    public class HeroPromotionData
    {
        public GameObjectType heroType;
        public int promotionLevel;
        public string promotionQuality;
        public float statMultiplier = 1f;
    }

    public class HeroPromotionQuality
    {
        public string id;
        public string imagePath;
        public string shortDisplayText;
    }

    /// <summary>
    /// A hero level; exp is the total experience at which this level is complete.
    /// </summary>
    public class HeroLevelData
    {
        public int level;
        public float exp;
    }

    /// <summary>
    /// The highest hero level reachable at a promotion level.
    /// </summary>
    public class HeroLevelCapData
    {
        public int promotionLevel;
        public int level;
    }

    /// <summary>
    /// A star level: the hero stones needed to reach it and its stat multiplier.
    /// </summary>
    public class StarLevelData
    {
        public int starLevel;
        public int stonesReq;
        public float statMultiplier = 1f;
    }

    public class HeroSkillData
    {
        public string id;
        public string displayName;
        public string description;
        public string iconPathPlayer;
        public int manaCost;
        public float coolDownTime;
        public float damageMultiplier = 1f;
    }

    /// <summary>
    /// Combat base of a hero object: skills (0: attack, 1: special), the gear a promotion needs, and
    /// the base stats at level 0.
    /// </summary>
    public class CombatData
    {
        public string id;
        public List<string> skill = new List<string>();
        public List<string> promotionReqGear = new List<string>();
        public float baseDamage;
        public float baseHP;
        public float armour;
    }

    public class HeroStats
    {
        public float totalFlatDamage;
        public float maxHP;
        public float attackSpeed;
        public float armour;
        public float critChance;
        public float blockChance;
        public float skillDamage;
    }

    /// <summary>
    /// What a hero's power and stats are computed from.
    /// </summary>
    public class HeroCalculationData
    {
        public string heroId;
        public float experience;
        public int promotionLevel;
        public int starLevel;
        public List<string> gearIds = new List<string>();
    }

    /// <summary>
    /// A hero as it enters a battle.
    /// </summary>
    public class HeroBattleData
    {
        public HeroCalculationData heroCalculationData;
        public HeroStats heroStats;
    }

    public class AffinityData
    {
        public string id;
        public string iconPath;
    }

    /// <summary>
    /// Percentage boosts an object gives to heroes.
    /// </summary>
    public class HeroBoostDataVO
    {
        public List<float> heroBoosts = new List<float>();

        public float GetAverageHeroBoost()
        {
            if (heroBoosts == null || heroBoosts.Count == 0)
            {
                return 0f;
            }

            float total = 0f;
            foreach (float boost in heroBoosts)
            {
                total += boost;
            }

            return total / heroBoosts.Count;
        }
    }

    public class RankData
    {
        public string id;
        public string displayName;
        public int goldReward;
        public int xpReward;
    }
}
