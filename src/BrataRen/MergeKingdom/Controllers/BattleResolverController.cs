/*
 * Sets up battle stats for heroes before a fight. Init must run first, because the methods rely on
 * the static DataProvider, WorldController and targeting controller it stores. InitTeam and
 * InitHero route each hero by side: player heroes take levels and gear from their hut entity in
 * the world, and opponents take them from their RemoteCombatData. Both compute attack and HP
 * through DataProvider, then apply each equipped gear to whatever heroes that gear's targeting
 * selects. Dungeon and saga cases adjust HP or attack afterwards.
 */
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Battle;
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Controllers
{
    public static class BattleResolverController
    {
        private static DataProvider dataProvider;
        private static WorldController worldController;
        private static BattleTargetingController battleTargetingController;

        public static void Init(DataProvider dataProvider, WorldController worldController, BattleTargetingController battleTargetingController)
        {
            BattleResolverController.dataProvider = dataProvider;
            BattleResolverController.worldController = worldController;
            BattleResolverController.battleTargetingController = battleTargetingController;
        }

        public static void InitTeam(List<HeroController> team, MemberAttackDetails memberToAttack)
        {
            foreach (var heroController in team)
            {
                InitHero(heroController, memberToAttack);
            }
        }

        public static void InitHero(HeroController heroController, MemberAttackDetails memberToAttack)
        {
            if (heroController.BattleSide == BattleSide.PLAYER)
            {
                InitPlayerHero(heroController, memberToAttack);
            }
            else
            {
                InitOpponentHero(heroController, memberToAttack);
            }
        }

        /// <summary>
        /// Levels and gear come from the hut entity returned by GetHutEntityForBattleHero; only the
        /// hero type comes from HeroEntity.
        /// </summary>
        private static void InitPlayerHero(HeroController heroController, MemberAttackDetails memberToAttack)
        {
            GameEntity heroEntity = GetHutEntityForBattleHero(heroController);
            heroController.heroStats.totalFlatDamage = dataProvider.CalculateTotalAttackPowerForHero(
                heroController.HeroEntity.gameObject.type,
                heroEntity.heroLevel.experience,
                heroEntity.heroLevel.promotionLevel,
                heroEntity.heroLevel.starLevel
            );
            heroController.heroStats.maxHP = dataProvider.CalculateTotalHpForHero(
                heroController.HeroEntity.gameObject.type,
                heroEntity.heroLevel.experience,
                heroEntity.heroLevel.promotionLevel,
                heroEntity.heroLevel.starLevel
            );
            // The hero starts at full health; the dungeon branch below may lower it.
            heroController.heroStats.currHP = heroController.heroStats.maxHP;

            heroController.heroStats.experience = heroEntity.heroLevel.experience;
            heroController.heroStats.starLevel = heroEntity.heroLevel.starLevel;
            heroController.heroStats.promotionLevel = heroEntity.heroLevel.promotionLevel;
            // InitPlayerHeroEquipment reads the same entity's gear ids again when it applies them.
            heroController.heroStats.GearList = heroEntity.gearHolder.GetAllGearsId(true);

            InitPlayerHeroEquipment(heroController);

            // Dungeon runs carry health over: currHP is maxHP times the stored fraction for this
            // hero id, truncated by the int cast (for example, 1000 * 0.455 = 455). This runs
            // after equipment, so it reads maxHP as it stands at that point.
            if (heroController.IsInDungeon())
            {
                heroController.heroStats.currHP = (int)(heroController.heroStats.maxHP * dataProvider.GetPlayerData().GetHeroHpPerc(heroController.HeroEntity.gameObject.id) );
            }
        }

        /// <summary>
        /// Opponents are built from RemoteCombatData. Unlike player heroes, they also copy
        /// expLevel, which the saga branch needs.
        /// </summary>
        private static void InitOpponentHero(HeroController heroController, MemberAttackDetails memberToAttack)
        {
           RemoteCombatData combatData = heroController.remoteCombatData;
                heroController.heroStats.totalFlatDamage = dataProvider.CalculateTotalAttackPowerForHero(
                    heroController.HeroEntity.gameObject.type,
                    combatData.experience,
                    combatData.promotionLevel,
                    combatData.starLevel
                );
                heroController.heroStats.maxHP = dataProvider.CalculateTotalHpForHero(
                    heroController.HeroEntity.gameObject.type,
                    combatData.experience,
                    combatData.promotionLevel,
                    combatData.starLevel
                );
                heroController.heroStats.currHP = heroController.heroStats.maxHP;

                heroController.heroStats.experience = combatData.experience;
                heroController.heroStats.starLevel = combatData.starLevel;
                heroController.heroStats.promotionLevel = combatData.promotionLevel;
                heroController.heroStats.expLevel = combatData.expLevel;
                heroController.heroStats.GearList = heroController.remoteCombatData.equipmentIds;

                // Equipment is applied before the special cases below, which then overwrite attack
                // and HP.
                InitOpponentHeroEquipment(heroController);

                // Dungeon bosses scale by the player's current dungeon campaign level instead of
                // hero levels, start at the stored boss HP fraction, and take their star level
                // from combatData.initialStarLevel.
                if (heroController.IsDungeonBoss())
                {
                    int currLevel = dataProvider.GetCurrPlayerDungeonCampaignLevel();
                    heroController.heroStats.totalFlatDamage = dataProvider.CalculateTotalAttackPowerForDungeonBoss(
                                                                            heroController.HeroEntity.gameObject.type, 
                                                                            currLevel);

                    heroController.heroStats.maxHP = dataProvider.CalculateTotalHpForDungeonBoss(
                                                                            heroController.HeroEntity.gameObject.type, 
                                                                            currLevel);
                    heroController.heroStats.currHP = (int)(heroController.heroStats.maxHP * dataProvider.GetPlayerData().GetCurrentBossCampaingData().hpPercentage);

                    heroController.heroStats.starLevel = heroController.combatData.initialStarLevel;
                }
                else if (heroController.IsSagaCampaignEnemy())
                {
                   // Saga enemies map expLevel to an experience value, recompute attack and HP
                   // from it, and multiply both by levelMod at the difficulty index, truncating
                   // the result. For example, a base HP of 800 with a modifier of 1.25 gives 1000.
                   float expLevel = dataProvider.GetExperienceLevelDataByLevel(heroController.heroStats.expLevel);

                   heroController.heroStats.totalFlatDamage = (int)(dataProvider.CalculateTotalAttackPowerForHero(
                       heroController.HeroEntity.gameObject.type,
                       expLevel,
                       heroController.heroStats.promotionLevel,
                       heroController.heroStats.starLevel
                       ) * memberToAttack.GetSagaCampaignData().levelMod[memberToAttack.GetSagaDifficultyAsInt()]);
                   heroController.heroStats.maxHP = (int)(dataProvider.CalculateTotalHpForHero(                        
                       heroController.HeroEntity.gameObject.type,
                        expLevel,
                        heroController.heroStats.promotionLevel,
                        heroController.heroStats.starLevel
                        ) * memberToAttack.GetSagaCampaignData().levelMod[memberToAttack.GetSagaDifficultyAsInt()]);
                   heroController.heroStats.currHP = heroController.heroStats.maxHP;
               }
        }

        /// <summary>
        /// Two lookups: first the entity by the hero's hut unique id, then the hut in the scene by
        /// that entity's object id.
        /// </summary>
        public static GameEntity GetHutEntityForBattleHero(HeroController heroController)
        {
            GameEntity gameEntity = worldController.GetEntityByUniqueId(heroController.HutUniqueId);

            return worldController.GetEntitiyHutInSceneFast(gameEntity.gameObject.id, true);
        }

        /// <summary>
        /// One gear can affect several heroes: each property index selects its own targets relative
        /// to the wearer, and every target gets that property's modifier. A gear id with no gear
        /// data has no effect.
        /// </summary>
        public static void InitHeroWithEquipment(HeroController heroController, string gearId)
        {
            GearData gearData = dataProvider.GetGearData(gearId);
            if (gearData != null)
            {
                for (int propertyIndex = 0; propertyIndex < gearData.propertyType.Count; propertyIndex++)
                {
                    List<HeroController> targetedHeroControllers = battleTargetingController.GetTargets(gearData.target[propertyIndex], heroController);
                    foreach (HeroController targetedHeroController in targetedHeroControllers)
                    {
                        targetedHeroController.heroStats.ApplyGearModifier(gearData, propertyIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Iterates the same equipmentIds list that was already copied into heroStats.GearList.
        /// </summary>
        public static void InitOpponentHeroEquipment(HeroController heroController)
        {
            foreach (string gearId in heroController.remoteCombatData.equipmentIds)
            {
                InitHeroWithEquipment(heroController, gearId);
            }
        }

        public static void InitPlayerHeroEquipment(HeroController heroController)
        {
            GameEntity heroGameEntity = GetHutEntityForBattleHero(heroController);
            // Entities without a gear holder get no equipment.
            if (heroGameEntity.hasGearHolder)
            {
                List<string> gears = heroGameEntity.gearHolder.GetAllGearsId(true);
                foreach(string gearId in gears)
                {
                    InitHeroWithEquipment(heroController, gearId);
                }
            }
        }
    }
}
