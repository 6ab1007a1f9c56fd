using System.Collections.Generic;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.Helpers
{
    /// <summary>
    /// Hero lookups shared by the hero panels: a hero entity's calculation data and whether it
    /// deserves the player's attention.
    /// </summary>
    public static class HeroHelpers
    {
        /// <summary>
        /// What the hero's power is computed from: its object id (the hero a hut houses, for a
        /// hut), experience, promotion and star levels, and the gear it holds.
        /// </summary>
        public static HeroCalculationData GetHeroCalculationData(this GameEntity heroEntity)
        {
            HeroCalculationData data = new HeroCalculationData();
            data.heroId = heroEntity.hasHut ? heroEntity.hut.harvestersId : heroEntity.gameObject.id;
            if (heroEntity.hasHeroLevel)
            {
                data.experience = heroEntity.heroLevel.experience;
                data.promotionLevel = heroEntity.heroLevel.promotionLevel;
                data.starLevel = heroEntity.heroLevel.starLevel;
            }

            data.gearIds = heroEntity.hasGearHolder ? heroEntity.gearHolder.GetAllGearsId(true) : new List<string>();
            return data;
        }

        /// <summary>
        /// True when the hero can be made stronger now: it holds the hero stones its next star
        /// level asks for, or a gear item on the map fits one of its empty gear slots.
        /// </summary>
        public static bool ShouldHighlightHero(GameEntity heroEntity, HeroData heroData, WorldController worldController, DataProvider dataProvider)
        {
            if (heroEntity == null || !heroEntity.hasHeroLevel)
            {
                return false;
            }

            if (HasStonesForNextStar(heroEntity, dataProvider))
            {
                return true;
            }

            if (heroEntity.hasGearHolder)
            {
                foreach (GameEntity gearEntity in Contexts.sharedInstance.game.GetEntities(GameMatcher.AllOf(GameMatcher.GameObject, GameMatcher.Gear)))
                {
                    GearData gearData = dataProvider.GetGearData(gearEntity.gear.id);
                    if (gearEntity.isEntityIsHealed && gearData != null && heroEntity.gearHolder.CanEquip(gearData.type))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the player holds the hero stones the hero's next star level asks for.
        /// </summary>
        public static bool HasStonesForNextStar(GameEntity heroEntity, DataProvider dataProvider)
        {
            ObjectDataVO heroObjectData = dataProvider.GetObject(heroEntity.GetHeroCalculationData().heroId);
            PlayerData playerData = dataProvider.GetPlayerData();
            StarLevelData nextStarLevel = dataProvider.GetStarLevelData(heroEntity.heroLevel.starLevel + 1);
            if (heroObjectData == null || playerData == null || nextStarLevel == null)
            {
                return false;
            }

            CummulativeHeroStone heroStone = playerData.cummulativeHeroStones.Find(c => c.stoneId == heroObjectData.rootStoneId);
            return heroStone != null && heroStone.amount >= nextStarLevel.stonesReq;
        }
    }
}
