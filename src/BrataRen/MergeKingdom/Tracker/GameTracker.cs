/*
 * Turns gameplay actions into named analytics events. Each Track method builds a string-to-string
 * details dictionary and passes it, with a fixed event name, to the shared AnalyticsService.
 * Initialize fetches that service and the data provider from the service locator, and most methods
 * assume it has already run; only a few fetch the service lazily or check it for null. Static
 * state links calls: mergeCount grows with each merge until Reset, and campaignId and uniqueId are
 * regenerated on a starting step and reused by later events so their events share one id.
 */
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrataRen.MergeKingdom.Tracker
{
    public static class GameTracker
    {
        //GAME EVENTS
        static AnalyticsService analytics;
        /// <summary>
        /// Source of config data and object lookups, used by TrackLevelUp and
        /// TrackExpeditionBuilding; only Initialize sets it.
        /// </summary>
        static DataProvider dataProvider;
        /// <summary>
        /// Makes Initialize run its lookups once. TrackSaveFile, TrackBackupRecovered and
        /// TrackHeroQuest can fill analytics without setting this flag, so a later Initialize still
        /// runs and overwrites it.
        /// </summary>
        static bool initialized = false;
        /// <summary>
        /// Id shared by all campaign events from one "campaign_start" step until the next; a step
        /// logged before any start carries null.
        /// </summary>
        static string campaignId;
        /// <summary>
        /// Id grouping crafting funnel events; TrackCraftingFunnel regenerates it only on its two
        /// opening types and reuses it for every call in between.
        /// </summary>
        static string uniqueId;

        /// <summary>
        /// Get the merge count since the last reset.
        /// </summary>
        public static int mergeCount { get; private set; }

        /// <summary>
        /// Must be assigned before TrackLevelUp, which queries it for entities in the scene.
        /// </summary>
        public static WorldController WorldController = null;

        /// <summary>
        /// Initialize the tracker, only needed if you're going to call tracker from outside a MonoBehaviour or Service
        /// </summary>
        public static void Initialize()
        {
            // Repeated calls return early, so later calls keep the results of the first lookups.
            if (initialized)
                return;

            // The as cast leaves analytics null if the registered service is not an
            // AnalyticsService.
            analytics = ServiceLocator.Instance.GetService<IAnalyticsService>() as AnalyticsService;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();

            initialized = true;
        }
        #region GAMEPLAY REPORTS

        #region UPGRADE TAB

        /// <summary>
        /// Shows how many, what and where items are merged in the world by the player
        /// </summary>
        /// <param name="familyName">Merged object family name</param>
        /// <param name="id">Merged object native id</param>
        /// <param name="level">Merged object level</param>
        /// <param name="size">How many items were merged</param>
        public static void TrackMerge(String familyName, string id, int level, int size)
        {
            string eventName = "merge";

            var details = new Dictionary<string, string>();
            details.Add("item_fid", familyName);
            details.Add("item", id);
            details.Add("level", level.ToString());
            details.Add("count", size.ToString());
            analytics.TrackEvent(eventName, details);
            // Only this method advances mergeCount, and only after the event is sent; Reset sets
            // it back to zero. Unlike TrackDiscovery it does not call Initialize, so analytics
            // must already be set.
            mergeCount++;
        }

        /// <summary>
        /// Shows what items are being discovered and identify the ones that gives the most XP
        /// </summary>
        /// <param name="familyName">Discovered object family</param>
        /// <param name="id">Discovered object native id</param>
        /// <param name="level">Merged object level</param>
        /// <param name="xpOnDiscovery">How much XP it gives</param>
        public static void TrackDiscovery(string familyName, string id, int level, int xpOnDiscovery)
        {
            // Calls Initialize itself, so discovery events can be sent without any explicit setup
            // beforehand.
            Initialize();

            string eventName = "discover";

            var details = new Dictionary<string, string>();
            details.Add("item_fid", familyName);
            details.Add("item", id);
            details.Add("level", level.ToString());
            // XP of zero or less is left out rather than sent as "0".
            if (xpOnDiscovery > 0)
            {
                details.Add("xp_gained", xpOnDiscovery.ToString());
            }
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Shows what items are being harvested (through manual harvesting or passive sell), how much XP each give and the root item in his chain.
        /// </summary>
        /// <param name="familyName">Harvested object family</param>
        /// <param name="id">Harvested object native id</param>
        /// <param name="level">Merged object level</param>
        /// <param name="xpOnHarvest">How much players gets from harvesting</param>
        /// <param name="type">The type of harvest: Manual or Passive</param>
        /// <param name="rootItem">Item in the root of this item's chain</param>
        public static void TrackHarvest(string familyName, string id, int level, int xpOnHarvest, string type, string rootItem, string parentItem)
        {
            string eventName = "harvest";

            var details = new Dictionary<string, string>();
            details.Add("item_fid", familyName);
            details.Add("item", id);
            details.Add("level", level.ToString());
            details.Add("type", type);
            // Root and parent items are optional; null or empty values leave their keys out.
            if (!string.IsNullOrEmpty(rootItem))
                details.Add("root_item", rootItem);
            if (!string.IsNullOrEmpty(parentItem))
                details.Add("parent_item", parentItem);
            if (xpOnHarvest > 0)
            {
                details.Add("xp_gained", xpOnHarvest.ToString());
            }
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region LEVEL UP

        /// <summary>
        /// Track how many of the tracked objects are in the scene when player levels up.
        /// </summary>
        public static void TrackLevelUp()
        {
            string eventName = "level_up";

            var details = new Dictionary<string, string>();
            // Each entry names an object id, and the count of matching entities in the scene
            // becomes a detail keyed by that id, e.g., three matches for id X give X = "3".
            LevelUpTrackerRoot levelUpRoot = dataProvider.GetData<LevelUpTrackerRoot>("level_up_tracker_data");
            foreach (LevelUpTracker track in levelUpRoot.root)
            {
                List<GameEntity> entityList = WorldController.GetEntitiesInScene(track.objectIdToTrack, true);
                // Ids with no entities are omitted, so a scene with none of them sends level_up
                // with an empty dictionary. The same id listed twice would make Add throw on the
                // duplicate key.
                if (entityList != null && entityList.Count > 0) //Is in scene
                    details.Add(track.objectIdToTrack, entityList.Count.ToString());
            }
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region KEEP TAB
        /// <summary>
        /// Track each upgrade in the Keep Panel
        /// </summary>
        /// <param name="itemId">Root item</param>
        /// <param name="amount">Amount used for the upgrade</param>
        /// <param name="completitionRate">Effectiveness of the level used</param>
        public static void TrackKeepLevelUp(string itemId, int amount, float completitionRate)
        {
            string eventName = "keep_upgrade";
            var details = new Dictionary<string, string>();
            details.Add("item_id", itemId);
            details.Add("amount", amount.ToString());
            // Float ToString uses the current culture, so the decimal separator depends on the
            // device locale.
            details.Add("completion_rate", completitionRate.ToString());
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region KNOWLEDGE TAB
        /// <summary>
        /// Track everytime a station level up's.
        /// </summary>
        public static void TrackKnowledgeLevelUp()
        {
            string eventName = "knowledge_up";

            // Sent with the event name only, without a details dictionary.
            analytics.TrackEvent(eventName);
        }
        #endregion
        /// <summary>
        /// Clears the merge counter that TrackMerge advances; no other tracker state is touched.
        /// </summary>
        public static void Reset()
        {
            mergeCount = 0;
        }
        #endregion
        #region QUEST REPORTS
        /// <summary>
        /// Tracks the execution of the quest
        /// </summary>
        public static void TrackQuest(string type, long uniqueId, int level, string id, int requiredPower)
        {
            string eventName = "quest";

            var details = new Dictionary<string, string>();
            details.Add("type", type);
            // The long uniqueId here is a parameter and hides the static uniqueId field used by
            // the crafting funnel.
            details.Add("quest_index", uniqueId.ToString());
            details.Add("quest_level", level.ToString());
            details.Add("quest_id", id);
            details.Add("req_power", requiredPower.ToString());
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Tracks the level of the unlocked cloudzone
        /// </summary>
        public static void TrackCloudZoneUnlock(int areaLevel)
        {
            string eventName = "unlock_area";

            var details = new Dictionary<string, string>();
            details.Add("area_level", areaLevel.ToString());
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Tracks all touches on the discovery UI
        /// </summary>
        public static void TrackDiscoveryUIInteraction(string objectId, string chainName, string panelId)
        {
            string eventName = "discovery_journal";

            var details = new Dictionary<string, string>();
            details.Add("element_id", objectId);
            details.Add("chain_name", chainName);
            details.Add("panel_id", panelId);
            analytics.TrackEvent(eventName, details);
        }


        #endregion
        #region MISSIONS & HARVEST
        /// <summary>
        /// Track all missions rewards.
        /// </summary>
        /// <param name="missionState">The state of the mission</param>
        /// <param name="missionType">The type of the mission</param>
        /// <param name="lootId">The loot Id</param>
        /// <param name="duration">Duration of the mission</param>
        /// <param name="xp">Experience gained</param>
        public static void TrackMissionReward(string missionId, string missionState, MissionType missionType, string lootId, float duration, int xp)
        {
            string eventName = "missions";

            var details = new Dictionary<string, string>();
            details.Add("id", missionId);
            details.Add("m_state", missionState);
            // The enum name, not its number, is sent as the type.
            details.Add("type", missionType.ToString());
            // F1 keeps one decimal, e.g., 12.345 becomes "12.3"; the separator follows the current
            // culture.
            details.Add("duration", String.Format("{0:F1}", duration));
            details.Add("loot_id", lootId);
            if (xp > 0)
                details.Add("xp_gained", xp.ToString());
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Tracks harvesters filling up
        /// </summary>
        public static void TrackHarvesterActionFillUp(string type, int amount)
        {
            string eventName = "fill_up";

            var details = new Dictionary<string, string>();

            details.Add("type", type);
            details.Add("amount", amount.ToString());
            analytics.TrackEvent(eventName, details);
        }
        #endregion
        #region RECIPES
        /// <summary>
        /// Track when a recipe object is finished
        /// </summary>
        public static void TrackRecipeCompletion(string recipeId, int xpOnUpgrade)
        {
            string eventName = "recipe_complete";

            var details = new Dictionary<string, string>();
            details.Add("recipe_id", recipeId);
            if (xpOnUpgrade > 0)
            {
                details.Add("xp_gained", xpOnUpgrade.ToString());
            }
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region CHEST
        /// <summary>
        /// Track each step of the chest usage 
        /// </summary>
        public static void TrackChest(string chestType, string step, string chestId, string getType)
        {
            string eventName = "chests";

            var details = new Dictionary<string, string>();
            details.Add("chest_type", chestType);
            details.Add("step", step);
            details.Add("chest_id", chestId);
            details.Add("get_type", getType);
            analytics.TrackEvent(eventName, details);
        }
        #endregion
        #region STONE INTERACTIONS
        /// <summary>
        /// Track the star level, stones and skills of the current player
        /// </summary>
        /// <param name="starLevel">It has the star-level if it needs</param>
        public static void TrackHeroStone(GameObjectType heroType, string actionType, int stoneSum, int starLevel, int heroPower)
        {
            string eventName = "hero_stone";

            var details = new Dictionary<string, string>();
            details.Add("hero_type", heroType.ToString());
            details.Add("action_type", actionType);
            details.Add("stone_sum", stoneSum.ToString());
            // Star level and hero power are optional; callers pass zero or less to leave them out.
            if (starLevel > 0)
                details.Add("star_level", starLevel.ToString());
            if (heroPower > 0)
                details.Add("hero_power", heroPower.ToString());
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region PROMOTION
        /// <summary>
        /// Track the promotion level of a given hero
        /// </summary>
        public static void TrackHeroPromotion(GameObjectType heroType, int promotionLevel, int starLevel)
        {
            string eventName = "hero_promotion";

            var details = new Dictionary<string, string>();
            details.Add("hero_type", heroType.ToString());
            details.Add("promotion_level", promotionLevel.ToString());
            details.Add("hero_star_level", starLevel.ToString());

            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region HEROE EXPERIENCE
        /// <summary>
        /// Trackthe interactions of the player with heroes 
        /// </summary>
        public static void TrackHeroExperience(string type, string heroId, string produceId, float gainedXp, float heroXp, bool hasLeveledUp, int promotionLevel, int starLevel)
        {
            string eventName = "hero_level";

            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("hero", heroId);
            details.Add("consumed_item", produceId);
            details.Add("xp_gained", gainedXp.ToString());
            details.Add("xp_level", heroXp.ToString());
            // Booleans are written as "True" or "False" by ToString.
            details.Add("xp_up", hasLeveledUp.ToString());
            details.Add("promotion_level", promotionLevel.ToString());
            details.Add("hero_star_level", starLevel.ToString());
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region CRAFTING

        /// <summary>
        /// Track all the craftings of the game
        /// </summary>
        public static void TrackCrafting(string itemId, string itemType, int itemLevel)
        {
            string eventName = "crafting";

            var details = new Dictionary<string, string>();
            details.Add("item_id", itemId);
            details.Add("item_type", itemType);
            details.Add("item_level", itemLevel.ToString());

            analytics.TrackEvent(eventName, details);
        }

        #endregion
        #region TIMED SHOP
        /// <summary>
        /// Track the Timeshop interactions
        /// </summary>
        public static void TrackTimedShop(string type, string item1, string item2, string item3, string itemId, string itemType, float duration, int refreshCount)
        {
            string eventName = "timed_shop";
            var details = new Dictionary<string, string>();
            details.Add("type", type);
            // Up to three offered items are reported and empty slots are skipped. Note that
            // itemType goes under item_fid and itemId under item.
            if (!string.IsNullOrEmpty(item1))
                details.Add("item_1", item1);
            if (!string.IsNullOrEmpty(item2))
                details.Add("item_2", item2);
            if (!string.IsNullOrEmpty(item3))
                details.Add("item_3", item3);
            if (!string.IsNullOrEmpty(itemType))
                details.Add("item_fid", itemType);
            if (!string.IsNullOrEmpty(itemId))
                details.Add("item", itemId);
            // Duration and refresh count are always sent, even when zero.
            details.Add("duration", duration.ToString());
            details.Add("refresh_count", refreshCount.ToString());
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region Save
        /// <summary>
        /// Track when a save file is corrupted
        /// </summary>
        public static void TrackSaveFile(string type)
        {
            string eventName = "load_failed";

            var details = new Dictionary<string, string>();
            details.Add("type", type);

            // The backend device player id is attached to every save-related event.
            string gameSparksDeviceId = GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();
            details.Add("gamesparks_id", gameSparksDeviceId);


            // Fetches the service here if it is still null, so this event does not depend on
            // Initialize having run; initialized stays false.
            if (analytics == null)
                analytics = ServiceLocator.Instance.GetService<IAnalyticsService>() as AnalyticsService;
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Track when a backup is used after a corrupted save file
        /// </summary>
        public static void TrackBackupRecovered()
        {
            string eventName = "save_recovered";

            var details = new Dictionary<string, string>();

            string gameSparksDeviceId = GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();
            // Sent with only the backend device id as a detail, using the same lazy service lookup
            // as TrackSaveFile.
            details.Add("gamesparks_id", gameSparksDeviceId);

            if (analytics == null)
                analytics = ServiceLocator.Instance.GetService<IAnalyticsService>() as AnalyticsService;
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region UI
        /// <summary>
        /// Tracks a UI interaction on a given screen
        /// </summary>
        public static void TrackUI(string type, string screen)
        {
            string eventName = "ui";

            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("screen", screen);
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region Hero Quests
        /// <summary>
        /// Tracks opening the hero quest page
        /// </summary>
        public static void TrackOpenHeroQuest()
        {
            // Reported as a ui event with fixed type and screen values, not as a quests event.
            TrackUI("hero_quest_open", "game");
        }

        /// <summary>
        /// Tracks the user behaviour in the Hero Quest window
        /// </summary>
        public static void TrackHeroQuest(string type, string questId, float minPower, float totalHeroPower, float percentage, string rewardId, string heroId1, string heroId2, string heroId3, int heroPromotionLevel1, int heroPromotionLevel2, int heroPromotionLevel3, int heroStarLevel1, int heroStarLevel2, int heroStarLevel3, int totalHero)
        {
            string eventName = "quests";

            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("quest_id", questId);
            details.Add("min_power", minPower.ToString());
            details.Add("total_power", totalHeroPower.ToString());
            // Format "0.##" keeps at most two decimals and drops trailing zeros, e.g., 66.6667
            // gives "66.67" and 50 gives "50".
            details.Add("percent", percentage.ToString("0.##"));
            details.Add("reward", rewardId);
            // Each slotted hero becomes id_s<star>_e<promotion>, e.g., hero "h1" with star 3 and
            // promotion 2 gives "h1_s3_e2"; an empty id leaves that slot out.
            if (!string.IsNullOrEmpty(heroId1))
                details.Add("hero_1", string.Format("{0}_s{1}_e{2}", heroId1, heroStarLevel1, heroPromotionLevel1));
            if (!string.IsNullOrEmpty(heroId2))
                details.Add("hero_2", string.Format("{0}_s{1}_e{2}", heroId2, heroStarLevel2, heroPromotionLevel2));
            if (!string.IsNullOrEmpty(heroId3))
                details.Add("hero_3", string.Format("{0}_s{1}_e{2}", heroId3, heroStarLevel3, heroPromotionLevel3));
            details.Add("total_heroes", totalHero.ToString());

            if (analytics == null)
                analytics = ServiceLocator.Instance.GetService<IAnalyticsService>() as AnalyticsService;
            analytics.TrackEvent(eventName, details);
        }

        #endregion

        #region Dupe Player
        /// <summary>
        /// Track each step of the dupe player for the progresion funnel analysis
        /// </summary>
        public static void TrackDupe(string step, int cooldown, string itemId, string item, int itemLevel, int cost, long uniqueId, bool discovered = false)
        {
            // Only the "visible" step is deduplicated, using a PlayerPrefs flag per item and
            // uniqueId; every other step is always sent.
            bool mustTrack = true;
            if (step == "visible")
            {
                // GetInt returns 0 for a missing key, so only the first visible step for a key is
                // tracked. The key is plain concatenation, e.g., item "a" with uniqueId 12 gives
                // "a12".
                mustTrack = (PlayerPrefs.GetInt(item + uniqueId) == 0);
                // The flag is written before the send and whether or not analytics is set, so a
                // later visible step for the same key is not sent again.
                PlayerPrefs.SetInt(item + uniqueId, 1);
            }

            if (mustTrack)
            {
                string eventName = "progression_dupe_funnel";

                var details = new Dictionary<string, string>();
                details.Add("step", step);
                if (cooldown > 0)
                    details.Add("cooldown", cooldown.ToString());
                details.Add("item_fid", itemId);
                details.Add("item", item);
                details.Add("item_level", itemLevel.ToString());
                details.Add("amount", cost.ToString());
                details.Add("unique_id", uniqueId.ToString());
                details.Add("discovered", discovered.ToString());
                // A missing analytics service drops the event here, where most trackers
                // dereference it directly.
                if (analytics != null)
                    analytics.TrackEvent(eventName, details);
            }
        }
        #endregion

        #region Expedition Building -> Quartermaster

        /// <summary>
        /// Track the Quartermaster building interactions and its slotted items
        /// </summary>
        public static void TrackExpeditionBuilding(string type, int totalSlots, int cost, int buildingLevel, List<string> itemIds, int xpAmount)
        {
            string eventName = "expedition_quartermaster";
            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("total_slots", totalSlots.ToString());
            details.Add("building_level", buildingLevel.ToString());
            if (cost > 0)
                details.Add("cost", cost.ToString());
            // Slots are numbered from 1 in list order, and each id is looked up for its level,
            // e.g., id "a" at level 3 in the first slot gives item_slot_1 = "a_L_3".
            int counter = 1;
            foreach (string itemId in itemIds)
            {
                ObjectDataVO item = dataProvider.GetObject(itemId);
                details.Add(string.Format("item_slot_{0}", counter), string.Format("{0}_L_{1}", itemId, item.level));
                counter++;
            }
            if (xpAmount > 0)
                details.Add("xp_gained", xpAmount.ToString());
            analytics.TrackEvent(eventName, details);
        }

        #endregion


        #region Game Campaign Tracking
        /// <summary>
        /// Track every step of the campaign modes.
        /// </summary>
        public static void TrackSagaCampaign(string type, string screen, int amount, string step, int level, int chapter, SagaLevelDifficulty diff, int teamPower, int enemyPower, int staminaSpend, string result, List<string> heroes, List<int> starLevels, List<int> promotionLevels, Dictionary<String, int> rewards, int challengeAttempts, int gainedExperience)
        {
            string eventName = "campaign";
            var details = new Dictionary<string, string>();
            // A "campaign_start" step opens a new instance id; later steps reuse it until the next
            // start.
            if (step.Equals("campaign_start"))
            {
                campaignId = System.Guid.NewGuid().ToString();
            }
            details.Add("type", type);
            details.Add("instance_id", campaignId);
            if (amount > 0)
            {
                details.Add("amount", amount.ToString());
            }
            details.Add("step", step);
            details.Add("level", level.ToString());
            details.Add("chapter", chapter.ToString());
            details.Add("difficulty", diff.ToString());
            if (teamPower > 0)
            {
                details.Add("team_power", teamPower.ToString());
            }
            if (enemyPower > 0)
            {
                details.Add("enemy_team_power", enemyPower.ToString());
            }
            if (staminaSpend > 0)
            {
                details.Add("stamina_spent", staminaSpend.ToString());
            }
            if (!string.IsNullOrEmpty(result))
            {
                details.Add("result", result);
            }
            // Attempts are sent only for challenge difficulty and only when not negative.
            if (diff == SagaLevelDifficulty.CHALLENGE && challengeAttempts >= 0)
            {
                details.Add("attempt", challengeAttempts.ToString());
            }
            // Zero experience is still sent here; only a negative value omits it, unlike the xp >
            // 0 checks in other trackers.
            if (gainedExperience >= 0)
            {
                details.Add("xp_gained", gainedExperience.ToString());
            }
            // Heroes, star levels and promotion levels are numbered separately from 1, so hero_2
            // and heroe_star_level_2 describe the same hero only if the lists are given in the
            // same order.
            int count = 0;
            foreach (string heroId in heroes)
            {
                count++;
                details.Add(string.Format("hero_{0}", count), heroId);
            }
            count = 0;
            foreach (int heroStarLevel in starLevels)
            {
                count++;
                details.Add(string.Format("heroe_star_level_{0}", count), heroStarLevel.ToString());
            }
            count = 0;
            foreach (int heroPromotion in promotionLevels)
            {
                count++;
                details.Add(string.Format("hero_promotion_level_{0}", count), heroPromotion.ToString());
            }
            count = 0;
            // Each reward becomes "key-value", e.g., key "coin" with 50 gives reward_1 =
            // "coin-50"; numbering follows the dictionary's enumeration order.
            foreach (KeyValuePair<string, int> rewardInfo in rewards)
            {
                count++;
                details.Add(string.Format("reward_{0}", count), string.Format("{0}-{1}", rewardInfo.Key, rewardInfo.Value));
            }
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region Inventory
        /// <summary>
        /// Track the interactions of the player with the inventory
        /// </summary>
        public static void TrackInventory(string type, string itemId, int itemCount)
        {
            string eventName = "inventory";
            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("item_id", itemId);
            details.Add("item_count", itemCount.ToString());
            analytics.TrackEvent(eventName, details);
        }
        #endregion

        #region Hero Gear
        /// <summary>
        /// Track the hero interactions in gear area.
        /// </summary>
        public static void TrackGearEquip(string type, string itemId, string heroId, int starLevel, int promotionLevel)
        {
            string eventName = "equip";
            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("item_id", itemId);
            details.Add("hero_id", heroId);
            details.Add("hero_star_level", starLevel.ToString());
            details.Add("hero_promotion_level", promotionLevel.ToString());
            analytics.TrackEvent(eventName, details);
        }

        /// <summary>
        /// Track when an item is quick crafted
        /// </summary>
        public static void TrackGearQuickEquip(string gearId, int cost, string heroId, int starLevel, int promotionLevel)
        {
            string eventName = "hero_quick_craft";
            var details = new Dictionary<string, string>();
            details.Add("gear_id", gearId);
            details.Add("cost", cost.ToString());
            details.Add("hero_id", heroId);
            details.Add("hero_star_level", starLevel.ToString());
            details.Add("hero_promotion_level", promotionLevel.ToString());
            analytics.TrackEvent(eventName, details);
        }

        public static void TrackCraftingFunnel(string type, string hero, string itemId, string rootItemId, string parentItemId, int starLevel)
        {
            // Either of these two opening types starts a new funnel id; every later
            // crafting_funnel event reuses it until the next opening.
            if (type == "hero_card_craft_gear_dialog" || type == "hero_card_quick_craft")
                uniqueId = System.Guid.NewGuid().ToString();
            string eventName = "crafting_funnel";
            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("hero", hero);
            details.Add("item_id", itemId);
            details.Add("root_item_id", rootItemId);
            // An empty parent id falls back to the root id; a null one is passed through as it is.
            details.Add("parent_item_id", parentItemId == string.Empty ? rootItemId : parentItemId);
            details.Add("unique_id", uniqueId);
            // Star level zero is sent; negative values leave it out.
            if (starLevel >= 0)
            {
                details.Add("hero_star_level", starLevel.ToString());
            }
            analytics.TrackEvent(eventName, details);
        }
        #endregion
    }
}
