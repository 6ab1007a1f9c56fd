/*
 * The game's data and rules over it. Game data files are JSON TextAssets under the Resources
 * folder that ABTestHelpers.GetABTestResourcesDataPath() picks ("Data/<key>/", default
 * "Data/default/"; a variant folder overrides only the files it holds); each loads on first use
 * by its file name (GetData<T>(key)) and stays cached.
 * The player's save is kept under the key "playerData": PersistenceManager hands it in with
 * SetPlayerData; without one, a new player's save is made from initial_player_data.
 * Rules: currencies and resources (spending refuses when short, soft currency capped by the
 * kingdom level unless overflow is allowed), kingdom experience and levels, objects, actions and
 * loot, hero stats and power, gear, crafting, shop, journal, missions, hero quests and saga stamina.
 * Changes of currencies, resources and experience are announced through the On*Changed events.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Logger;
using BrataRen.MergeKingdom.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace BrataRen.MergeKingdom.Data
{
    public class DataProvider
    {
        public const string PLAYER_DATA_KEY = "playerData";
        public const string INITIAL_PLAYER_DATA_KEY = "initial_player_data";
        public const string DEFAULT_DATA_PATH = "Data/default/";

        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            Converters = new List<JsonConverter> { new StringEnumConverter() },
            NullValueHandling = NullValueHandling.Ignore
        };

        public event Action<double> OnSoftCurrencyChanged;
        public event Action<double> OnHardCurrencyChanged;
        public event Action<GameObjectType, int> OnResourceChanged;
        public event Action<int> OnExperienceChanged;

        private string dataPath;
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();
        private Dictionary<string, ObjectDataVO> objectsById;

        /// <summary>
        /// i_dataPath names the Resources folder ("Data/default/"); null asks ABTestHelpers on
        /// first use.
        /// </summary>
        public DataProvider(string i_dataPath = null)
        {
            dataPath = i_dataPath;
        }

        public string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = ABTestHelpers.GetABTestResourcesDataPath();
                }

                return dataPath;
            }
        }

        /// <summary>
        /// Fixes the data folder (after the A/B test service has started) and loads the object
        /// and action data.
        /// </summary>
        public void Init()
        {
            GGLogger.GetLogWriter("Global").Log(LogLevel.Info, "Loading game data from " + DataPath);
            GetObjectRoot();
            GetList<ActionData>("action_data");
        }

        #region Data access
        /// <summary>
        /// The data stored under key, loaded from the data file of that name on first use;
        /// defaultValue when there is neither.
        /// </summary>
        public T GetData<T>(string key, T defaultValue = default(T))
        {
            if (key == PLAYER_DATA_KEY)
            {
                object playerData = GetPlayerData();
                return playerData is T ? (T)playerData : defaultValue;
            }

            object value;
            if (!data.TryGetValue(key, out value))
            {
                value = Load<T>(key);
                if (value == null)
                {
                    return defaultValue;
                }

                data[key] = value;
            }

            return value is T ? (T)value : defaultValue;
        }

        public void SetData(string key, object value)
        {
            data[key] = value;
            if (key == "object_data")
            {
                objectsById = null;
            }
        }

        /// <summary>
        /// Reads the data file key as a fresh object, not cached. A data folder other than the
        /// default one overrides only the files it holds: a file it lacks comes from the default
        /// folder. default(T) when neither has it.
        /// </summary>
        public T Load<T>(string key)
        {
            TextAsset asset = Resources.Load<TextAsset>(DataPath + key);
            if (asset == null && DataPath != DEFAULT_DATA_PATH)
            {
                asset = Resources.Load<TextAsset>(DEFAULT_DATA_PATH + key);
            }

            if (asset == null)
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(asset.text, JsonSettings);
        }

        private List<T> GetList<T>(string key)
        {
            DataRoot<T> root = GetData<DataRoot<T>>(key);
            return root != null && root.root != null ? root.root : new List<T>();
        }

        private ObjectDataRoot GetObjectRoot()
        {
            return GetData<ObjectDataRoot>("object_data") ?? new ObjectDataRoot();
        }

        public GameConfig GetGameConfig()
        {
            GameConfig config = GetData<GameConfig>("game_config");
            if (config == null)
            {
                config = new GameConfig();
                data["game_config"] = config;
            }

            return config;
        }

        public PlayerData GetPlayerData()
        {
            object playerData;
            if (!data.TryGetValue(PLAYER_DATA_KEY, out playerData) || playerData == null)
            {
                playerData = CreateNewPlayerData();
                data[PLAYER_DATA_KEY] = playerData;
            }

            return (PlayerData)playerData;
        }

        public void SetPlayerData(PlayerData playerData)
        {
            data[PLAYER_DATA_KEY] = playerData;
        }

        /// <summary>
        /// A new player's save, read fresh from initial_player_data.
        /// </summary>
        public PlayerData CreateNewPlayerData()
        {
            PlayerData playerData = Load<PlayerData>(INITIAL_PLAYER_DATA_KEY) ?? new PlayerData();
            playerData.level = GetKingdomLevelForExperience(playerData.experience);
            return playerData;
        }

        /// <summary>
        /// A unique id for a new world object.
        /// </summary>
        public long GenerateUniqueId()
        {
            return ++GetPlayerData().lastUniqueId;
        }
        #endregion

        #region Currency and resources
        public double GetSoftCurrency()
        {
            return GetPlayerData().softCurrency;
        }

        public double GetHardCurrency()
        {
            return GetPlayerData().hardCurrency;
        }

        /// <summary>
        /// The kingdom level's soft currency cap; 0 means no cap.
        /// </summary>
        public double GetMaxSoftCurrCapacity()
        {
            LevelDataVO levelData = GetLevelData(GetPlayerLevel());
            return levelData != null ? levelData.maxSoftCurrency : 0;
        }

        /// <summary>
        /// Adds soft currency (a negative amount spends it). A gain stops at the cap unless
        /// allowOverflow; a spend larger than the balance is refused (false, nothing changes).
        /// </summary>
        public bool AddSoftCurrency(double amount, bool allowOverflow = false)
        {
            PlayerData playerData = GetPlayerData();
            double result = playerData.softCurrency + amount;
            if (result < 0)
            {
                return false;
            }

            double cap = GetMaxSoftCurrCapacity();
            if (amount > 0 && !allowOverflow && cap > 0 && result > cap)
            {
                result = Math.Max(playerData.softCurrency, cap);
            }

            playerData.softCurrency = result;
            OnSoftCurrencyChanged?.Invoke(result);
            return true;
        }

        public bool SpendSoftCurrency(double amount)
        {
            return AddSoftCurrency(-amount);
        }

        public bool HasSC(double amount)
        {
            return GetSoftCurrency() >= amount;
        }

        /// <summary>
        /// Adds gems (a negative amount spends them); a spend larger than the balance is refused.
        /// </summary>
        public bool AddHardCurrency(double amount)
        {
            PlayerData playerData = GetPlayerData();
            double result = playerData.hardCurrency + amount;
            if (result < 0)
            {
                return false;
            }

            playerData.hardCurrency = result;
            OnHardCurrencyChanged?.Invoke(result);
            return true;
        }

        public bool HasHC(double amount)
        {
            return GetHardCurrency() >= amount;
        }

        public bool SpendGem(double amount)
        {
            return AddHardCurrency(-amount);
        }

        public int GetResourceOfTypeAmount(GameObjectType type)
        {
            int amount;
            return GetPlayerData().resources.TryGetValue(type, out amount) ? amount : 0;
        }

        /// <summary>
        /// Adds resources of a type (negative spends); a spend larger than the stock is refused.
        /// </summary>
        public bool AddResourceOfType(GameObjectType type, int amount)
        {
            int result = GetResourceOfTypeAmount(type) + amount;
            if (result < 0)
            {
                return false;
            }

            GetPlayerData().resources[type] = result;
            OnResourceChanged?.Invoke(type, result);
            return true;
        }

        /// <summary>
        /// How many resources collecting this object gives.
        /// </summary>
        public int GetObjectResourceCount(string objectId)
        {
            ObjectDataVO objectData = GetObject(objectId);
            return objectData != null ? objectData.resourceCount : 0;
        }

        /// <summary>
        /// Gems one missing unit of the resource costs: its object's gemCost, else the config's.
        /// </summary>
        public double GetResourceGemCost(CraftingResourceData resource)
        {
            ObjectDataVO objectData = GetObject(resource.id);
            return objectData != null && objectData.gemCost > 0 ? objectData.gemCost : GetGameConfig().resourceGemCost;
        }
        #endregion

        #region Experience and kingdom level
        private List<LevelDataVO> GetLevels()
        {
            return GetList<LevelDataVO>("level_data");
        }

        private LevelDataVO GetLevelData(int level)
        {
            List<LevelDataVO> levels = GetLevels();
            return level >= 0 && level < levels.Count ? levels[level] : null;
        }

        private int GetKingdomLevelForExperience(int experience)
        {
            List<LevelDataVO> levels = GetLevels();
            int level = 0;
            for (int i = 0; i < levels.Count; i++)
            {
                if (experience >= levels[i].experience)
                {
                    level = i;
                }
            }

            return level;
        }

        public void GainExperience(int amount)
        {
            PlayerData playerData = GetPlayerData();
            playerData.experience = Math.Max(0, playerData.experience + amount);
            OnExperienceChanged?.Invoke(playerData.experience);
        }

        /// <summary>
        /// Sets the kingdom level to the highest level whose experience threshold is reached.
        /// </summary>
        public void CalculateKingdomLevel()
        {
            PlayerData playerData = GetPlayerData();
            playerData.level = GetKingdomLevelForExperience(playerData.experience);
        }

        /// <summary>
        /// The kingdom level as an index into level_data (0 is the first level).
        /// </summary>
        public int GetPlayerLevel()
        {
            return GetPlayerData().level;
        }

        /// <summary>
        /// The kingdom level as shown to the player (the level number of its level_data entry).
        /// </summary>
        public int GetPlayerLevelForUI()
        {
            LevelDataVO levelData = GetLevelData(GetPlayerLevel());
            return levelData != null ? levelData.level : GetPlayerLevel() + 1;
        }

        /// <summary>
        /// Total experience needed to reach the level; past the last level, the last threshold.
        /// </summary>
        public int GetExperienceRequired(int level)
        {
            List<LevelDataVO> levels = GetLevels();
            if (levels.Count == 0)
            {
                return 0;
            }

            return levels[Mathf.Clamp(level, 0, levels.Count - 1)].experience;
        }

        public bool HasReachedMaxLevel()
        {
            return GetPlayerLevel() >= GetLevels().Count - 1;
        }

        public List<string> GetPlayerLevelUpDetailsForLevel(int level)
        {
            LevelDataVO levelData = GetLevelData(level);
            return levelData != null ? new List<string>(levelData.levelUpDetails) : new List<string>();
        }

        public List<string> GetPlayerLevelUpImagePathsForLevel(int level)
        {
            LevelDataVO levelData = GetLevelData(level);
            return levelData != null ? new List<string>(levelData.levelUpImagePaths) : new List<string>();
        }

        public string GetPlayerActionForLevel(int level)
        {
            LevelDataVO levelData = GetLevelData(level);
            return levelData != null ? levelData.actionId : null;
        }

        public string GetPlayerAudioActionForLevel(int level)
        {
            LevelDataVO levelData = GetLevelData(level);
            return levelData != null ? levelData.audioActionId : null;
        }

        public int GetMaxFeatherQuantityForLevel(int level)
        {
            LevelDataVO levelData = GetLevelData(level);
            return levelData != null ? levelData.maxFeatherQuantity : 0;
        }

        public bool GetIsPre_1_29_0_ExperienceSystem()
        {
            return GetPlayerData().isPre_1_29_0_ExperienceSystem;
        }
        #endregion

        #region Objects, actions and loot
        public ObjectDataVO GetObject(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            if (objectsById == null)
            {
                objectsById = new Dictionary<string, ObjectDataVO>();
                foreach (ObjectDataVO objectData in GetObjectRoot().root)
                {
                    objectsById[objectData.id] = objectData;
                }
            }

            ObjectDataVO result;
            return objectsById.TryGetValue(id, out result) ? result : null;
        }

        public List<ObjectDataVO> GetObjects(GameObjectType type)
        {
            return GetObjectRoot().root.FindAll(o => o.objectType == type);
        }

        public ObjectDataVO GetObjectOfTypeAndLevel(GameObjectType type, int level)
        {
            return GetObjectRoot().root.Find(o => o.objectType == type && o.level == level);
        }

        public ActionData GetAction(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            return GetList<ActionData>("action_data").Find(a => a.id == id);
        }

        public LootDataVO GetLootData(string id)
        {
            return GetList<LootDataVO>("loot_data").Find(l => l.id == id);
        }

        /// <summary>
        /// One loot table of the pool, picked by the tables' weights.
        /// </summary>
        public LootDataVO GetWeightedLootDataFromPool(string poolId)
        {
            LootPoolVO pool = GetList<LootPoolVO>("loot_pool_data").Find(p => p.id == poolId);
            if (pool == null)
            {
                return null;
            }

            List<LootDataVO> tables = new List<LootDataVO>();
            float totalWeight = 0f;
            foreach (string lootId in pool.lootIds)
            {
                LootDataVO table = GetLootData(lootId);
                if (table != null && table.weight > 0f)
                {
                    tables.Add(table);
                    totalWeight += table.weight;
                }
            }

            if (tables.Count == 0)
            {
                return null;
            }

            float pick = UnityEngine.Random.Range(0f, totalWeight);
            float running = 0f;
            foreach (LootDataVO table in tables)
            {
                running += table.weight;
                if (pick < running)
                {
                    return table;
                }
            }

            return tables[tables.Count - 1];
        }

        /// <summary>
        /// The loot of a quest or hero quest; an empty table when it has none.
        /// </summary>
        public LootDataVO GetLootDataForQuest(string questId)
        {
            QuestDataVO quest = GetList<QuestDataVO>("quest_data").Find(q => q.id == questId);
            string lootId = quest != null ? quest.lootId : null;
            if (lootId == null)
            {
                HeroQuest heroQuest = GetHeroQuestById(questId);
                lootId = heroQuest != null ? heroQuest.lootId : null;
            }

            return GetLootData(lootId) ?? new LootDataVO { id = lootId };
        }

        /// <summary>
        /// The price of the shop item with that id (or of the shop item giving that object); 0
        /// when nothing sells it.
        /// </summary>
        public double GetPurchaseCostOfObjectId(string id)
        {
            ShopItemDataVO item = GetShopItems().Find(s => s.id == id) ?? GetShopItems().Find(s => s.objectToSpawn == id);
            return item != null ? item.costAmount : 0;
        }

        public string GetTileHealEffectPathForTile(int typeId)
        {
            TileDataVO tile = GetList<TileDataVO>("tile_data").Find(t => t.typeId == typeId);
            return tile != null ? tile.healEffectPath : null;
        }

        /// <summary>
        /// Marks the object discovered; true only the first time.
        /// </summary>
        public bool DiscoverItem(string id)
        {
            PlayerData playerData = GetPlayerData();
            if (string.IsNullOrEmpty(id) || playerData.discoveredItems.Contains(id))
            {
                return false;
            }

            playerData.discoveredItems.Add(id);
            return true;
        }

        public bool IsDiscovered(string id)
        {
            return GetPlayerData().discoveredItems.Contains(id);
        }

        /// <summary>
        /// How many objects with that id are in the world.
        /// </summary>
        public int GetNumEntityWithId(string id)
        {
            int count = 0;
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.GameObject))
            {
                if (entity.gameObject.id == id)
                {
                    count++;
                }
            }

            return count;
        }

        public ElementUIProperty GetElementUIProperty(string objectId)
        {
            return GetList<ElementUIProperty>("element_ui_property_data").Find(e => e.id == objectId);
        }
        #endregion

        #region Heroes
        public List<HeroData> GetAllHeroesData()
        {
            return new List<HeroData>(GetList<HeroData>("hero_data"));
        }

        public HeroData GetHeroDataForStone(string stoneId)
        {
            ObjectDataVO stone = GetObject(stoneId);
            string rootStoneId = stone != null && !string.IsNullOrEmpty(stone.rootStoneId) ? stone.rootStoneId : stoneId;
            return GetList<HeroData>("hero_data").Find(h => h.heroStoneId == stoneId || h.heroStoneId == rootStoneId);
        }

        public HeroData GetHeroDataByPedestalId(string pedestalId)
        {
            return GetList<HeroData>("hero_data").Find(h => h.heroPedestalId == pedestalId || h.heroCrackedPedestal == pedestalId);
        }

        public HeroRarityData GetHeroRarityData(string rarityId)
        {
            return GetList<HeroRarityData>("hero_rarity_data").Find(r => r.id == rarityId);
        }

        public HeroPromotionQuality GetHeroPromotionQuality(string qualityId)
        {
            return GetList<HeroPromotionQuality>("hero_promotion_quality_data").Find(q => q.id == qualityId);
        }

        /// <summary>
        /// Promotion data of a hero (its hut type or its own type) at a promotion level.
        /// </summary>
        public HeroPromotionData GetHeroPromotionData(int promotionLevel, GameObjectType heroType)
        {
            GameObjectType unitType = ResolveHeroUnitType(heroType);
            return GetList<HeroPromotionData>("hero_promotion_data").Find(p => p.heroType == unitType && p.promotionLevel == promotionLevel);
        }

        public HeroSkillData GetHeroSkillData(string skillId)
        {
            return GetList<HeroSkillData>("hero_skill_data").Find(s => s.id == skillId);
        }

        public AffinityData GetAffinityData(string affinityId)
        {
            return GetList<AffinityData>("affinity_data").Find(a => a.id == affinityId);
        }

        public RankData GetRankData(string rankId)
        {
            List<RankData> ranks = GetList<RankData>("rank_data");
            return ranks.Find(r => r.id == rankId) ?? (ranks.Count > 0 ? ranks[0] : new RankData { id = rankId });
        }

        /// <summary>
        /// Combat data of a hero object; a hut id gives its hero's.
        /// </summary>
        public CombatData GetCombatData(string heroId)
        {
            List<CombatData> combatData = GetList<CombatData>("combat_data");
            CombatData result = combatData.Find(c => c.id == heroId);
            if (result == null)
            {
                ObjectDataVO objectData = GetObject(heroId);
                if (objectData != null && !string.IsNullOrEmpty(objectData.hutHarvesterId))
                {
                    result = combatData.Find(c => c.id == objectData.hutHarvesterId);
                }
            }

            return result;
        }

        public HeroStatsIncresePerLevelData GetHeroStatsIncresePerLevelData(GameObjectType heroType)
        {
            GameObjectType unitType = ResolveHeroUnitType(heroType);
            HeroStatsIncresePerLevelDataRoot root = GetData<HeroStatsIncresePerLevelDataRoot>("hero_stats_increase_data");
            return root != null && root.root != null ? root.root.Find(h => h.heroType == unitType) : null;
        }

        /// <summary>
        /// The hero's own type for a hut type (the type of the hut's harvester); other types as given.
        /// </summary>
        private GameObjectType ResolveHeroUnitType(GameObjectType type)
        {
            ObjectDataVO hut = GetObjectRoot().root.Find(o => o.objectType == type && !string.IsNullOrEmpty(o.hutHarvesterId));
            ObjectDataVO hero = hut != null ? GetObject(hut.hutHarvesterId) : null;
            return hero != null ? hero.objectType : type;
        }

        private List<HeroLevelData> GetHeroLevels()
        {
            return GetList<HeroLevelData>("hero_level_data");
        }

        /// <summary>
        /// The hero level an amount of experience is in.
        /// </summary>
        public HeroLevelData GetHeroLevelData(float experience)
        {
            return GetHeroLevelDataByExperience(experience);
        }

        /// <summary>
        /// The hero level with that number; null when there is none.
        /// </summary>
        public HeroLevelData GetHeroLevelData(int level)
        {
            return GetHeroLevelDataByLevel(level);
        }

        /// <summary>
        /// The first level not yet complete at that experience; the last level once all are.
        /// </summary>
        public HeroLevelData GetHeroLevelDataByExperience(float experience)
        {
            List<HeroLevelData> levels = GetHeroLevels();
            foreach (HeroLevelData levelData in levels)
            {
                if (experience < levelData.exp)
                {
                    return levelData;
                }
            }

            return levels.Count > 0 ? levels[levels.Count - 1] : new HeroLevelData();
        }

        public HeroLevelData GetHeroLevelDataByLevel(int level)
        {
            return GetHeroLevels().Find(l => l.level == level);
        }

        /// <summary>
        /// The level cap at a promotion level (the highest listed one at or below it).
        /// </summary>
        public HeroLevelCapData GetHeroLevelCap(int promotionLevel)
        {
            HeroLevelCapData result = null;
            foreach (HeroLevelCapData cap in GetList<HeroLevelCapData>("hero_level_cap_data"))
            {
                if (cap.promotionLevel <= promotionLevel && (result == null || cap.promotionLevel > result.promotionLevel))
                {
                    result = cap;
                }
            }

            if (result == null)
            {
                List<HeroLevelData> levels = GetHeroLevels();
                result = new HeroLevelCapData { promotionLevel = promotionLevel, level = levels.Count > 0 ? levels[levels.Count - 1].level : 0 };
            }

            return result;
        }

        /// <summary>
        /// The star level's data; null when there is no such star level.
        /// </summary>
        public StarLevelData GetStarLevelData(int starLevel)
        {
            return GetList<StarLevelData>("star_level_data").Find(s => s.starLevel == starLevel);
        }

        public GearData GetGearData(string gearId)
        {
            return GetList<GearData>("gear_data").Find(g => g.gearId == gearId);
        }

        public string GetGearTypeIcon(GearSlotType slotType)
        {
            string icon;
            return GetGameConfig().gearTypeIcons.TryGetValue(slotType, out icon) ? icon : null;
        }

        /// <summary>
        /// A hero's stats: base stats of its combat data grown per hero level, times its star and
        /// promotion multipliers, plus its gear's properties.
        /// </summary>
        public HeroStats CalculateHeroStats(GameObjectType heroType, float experience, int promotionLevel, int starLevel, List<string> gearIds)
        {
            GameObjectType unitType = ResolveHeroUnitType(heroType);
            HeroStatsIncresePerLevelData increase = GetHeroStatsIncresePerLevelData(unitType) ?? new HeroStatsIncresePerLevelData();
            ObjectDataVO heroObject = GetObjectOfTypeAndLevel(unitType, promotionLevel + 1) ?? GetObjects(unitType).Find(o => true);
            CombatData combatData = (heroObject != null ? GetCombatData(heroObject.id) : null) ?? new CombatData();
            int level = GetHeroLevelDataByExperience(experience).level;
            StarLevelData star = GetStarLevelData(starLevel);
            HeroPromotionData promotion = GetHeroPromotionData(promotionLevel, unitType);
            float multiplier = (star != null ? star.statMultiplier : 1f) * (promotion != null ? promotion.statMultiplier : 1f);

            HeroStats stats = new HeroStats();
            stats.totalFlatDamage = (combatData.baseDamage + increase.addedDamagePerLevelUp * level) * multiplier;
            stats.maxHP = (combatData.baseHP + increase.addedHpPerLevelUp * level) * multiplier;
            stats.attackSpeed = increase.attackSpeed;
            stats.armour = combatData.armour;

            if (gearIds != null)
            {
                foreach (string gearId in gearIds)
                {
                    GearData gear = GetGearData(gearId);
                    if (gear == null)
                    {
                        continue;
                    }

                    foreach (GearProperty property in gear.properties)
                    {
                        switch (property.type)
                        {
                            case GearPropertyType.ADD_DAMAGE: stats.totalFlatDamage += property.value; break;
                            case GearPropertyType.ADD_HP: stats.maxHP += property.value; break;
                            case GearPropertyType.ADD_ARMOR: stats.armour += property.value; break;
                            case GearPropertyType.ADD_SKILL_DAMAGE: stats.skillDamage += property.value; break;
                            case GearPropertyType.ADD_CRIT: stats.critChance += property.value; break;
                            case GearPropertyType.ADD_BLOCK: stats.blockChance += property.value; break;
                            case GearPropertyType.ADD_ATTACK_SPEED: stats.attackSpeed += property.value; break;
                        }
                    }
                }
            }

            stats.totalFlatDamage = (float)Math.Round(stats.totalFlatDamage);
            stats.maxHP = (float)Math.Round(stats.maxHP);
            return stats;
        }

        /// <summary>
        /// A hero's power rating: its normalised hp and damage per second weighted by its type's
        /// factors (damage raised by the skill factor), its level, and its gear's power.
        /// </summary>
        public int GetHeroPower(GameObjectType heroType, float experience, int promotionLevel, int starLevel, List<string> gearIds)
        {
            HeroStatsIncresePerLevelData increase = GetHeroStatsIncresePerLevelData(heroType) ?? new HeroStatsIncresePerLevelData();
            HeroStats stats = CalculateHeroStats(heroType, experience, promotionLevel, starLevel, gearIds);
            int level = GetHeroLevelDataByExperience(experience).level;
            float hpNormaliser = increase.hpNormaliser > 0f ? increase.hpNormaliser : 1f;
            float damagePerSecond = stats.totalFlatDamage * stats.attackSpeed * (1f + increase.heroPowerSkillMultiplier);
            float power = increase.heroPowerPerNormalisedHP * (stats.maxHP / hpNormaliser)
                + increase.heroPowerPerDPS * damagePerSecond
                + increase.addedPowerPerLevelUp * level;

            if (gearIds != null)
            {
                foreach (string gearId in gearIds)
                {
                    GearData gear = GetGearData(gearId);
                    power += gear != null ? gear.gearPower : 0;
                }
            }

            return (int)Math.Round(power);
        }

        public int GetHeroPower(HeroCalculationData calculationData)
        {
            if (calculationData == null)
            {
                return 0;
            }

            ObjectDataVO heroObject = GetObject(calculationData.heroId);
            if (heroObject == null)
            {
                return 0;
            }

            return GetHeroPower(heroObject.objectType, calculationData.experience, calculationData.promotionLevel, calculationData.starLevel, calculationData.gearIds);
        }
        #endregion

        #region Hero quests
        public List<HeroQuest> GetAllHeroQuests()
        {
            return new List<HeroQuest>(GetList<HeroQuest>("hero_quest_data"));
        }

        public HeroQuest GetHeroQuestById(string questId)
        {
            return GetList<HeroQuest>("hero_quest_data").Find(q => q.id == questId);
        }

        /// <summary>
        /// The player's quest that asks for an affinity (a slot other than "none"), if any.
        /// </summary>
        public PlayerHeroQuestObject GetExistingPlayerAffinityQuest()
        {
            return GetPlayerData().heroQuestObjects.Find(questObject =>
            {
                HeroQuest quest = GetHeroQuestById(questObject.id);
                return quest != null && quest.slotType.Exists(slot => slot != "none");
            });
        }

        /// <summary>
        /// Gives the player the quest (idle) unless the player already has it.
        /// </summary>
        public void AddInProgressHeroQuest(HeroQuest quest)
        {
            PlayerData playerData = GetPlayerData();
            if (quest != null && !playerData.heroQuestObjects.Exists(q => q.id == quest.id))
            {
                playerData.heroQuestObjects.Add(new PlayerHeroQuestObject { id = quest.id });
            }
        }

        /// <summary>
        /// True while a hero of that type is away on a quest: from its sending until its claim.
        /// </summary>
        public bool IsHeroWithTypeInQuestObject(GameObjectType heroType)
        {
            return GetPlayerData().heroQuestObjects.Exists(q => q.heroTypes.Contains(heroType));
        }
        #endregion

        #region Crafting
        public bool IsCraftingEnabled()
        {
            return GetPlayerData().craftingEnabled;
        }

        public void SetCraftingHUDActiveState(bool active)
        {
            GetPlayerData().craftingEnabled = active;
        }

        public List<CraftingData> GetAllCraftingData()
        {
            return new List<CraftingData>(GetList<CraftingData>("crafting_data"));
        }

        public List<PlayerCraftingObject> GetAllSavedCraftingData()
        {
            return GetPlayerData().craftingSlots;
        }

        /// <summary>
        /// True when every object the recipe waits for has been discovered.
        /// </summary>
        public bool HasCraftingItemDiscoveryPreReqs(string craftingId)
        {
            CraftingData recipe = GetList<CraftingData>("crafting_data").Find(c => c.id == craftingId);
            if (recipe == null)
            {
                return false;
            }

            return recipe.discoveryPreReqs.TrueForAll(IsDiscovered);
        }

        public bool HasGoldToCraftItem(CraftingData craftingData)
        {
            return GetSoftCurrency() >= craftingData.goldCost;
        }

        /// <summary>
        /// True when the recipe's crafting items are there and the player has its resources.
        /// </summary>
        public bool HasAllRequiredItems(CraftingData craftingData)
        {
            return HasCraftingItems(craftingData) && GetMissingResourceListForCraftingItem(craftingData).Count == 0;
        }

        /// <summary>
        /// True when the world (or, for one of each, a hero wearing it) holds every item the
        /// recipe consumes.
        /// </summary>
        public bool HasCraftingItems(CraftingData craftingData)
        {
            foreach (string itemId in craftingData.craftingItem)
            {
                int needed = craftingData.craftingItem.FindAll(i => i == itemId).Count;
                if (GetNumEntityWithId(itemId) + (UIDataContext.GetIsCraftingReqOnWarrior(itemId) ? 1 : 0) < needed)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The recipe's resources the player has too few of, with how many are missing.
        /// </summary>
        public List<CraftingResourceData> GetMissingResourceListForCraftingItem(CraftingData craftingData)
        {
            List<CraftingResourceData> missing = new List<CraftingResourceData>();
            for (int i = 0; i < craftingData.requiredResource.Count; i++)
            {
                GameObjectType type = craftingData.requiredResource[i];
                int cost = i < craftingData.resourceCost.Count ? craftingData.resourceCost[i] : 0;
                int have = GetResourceOfTypeAmount(type);
                if (have >= cost)
                {
                    continue;
                }

                ObjectDataVO resourceObject = GetObjectOfTypeAndLevel(type, 1) ?? GetObjects(type).Find(o => true);
                missing.Add(new CraftingResourceData
                {
                    id = resourceObject != null ? resourceObject.id : type.ToString(),
                    imagePath = resourceObject != null ? resourceObject.imagePath : null,
                    itemCount = have + "/" + cost,
                    itemState = "invalidState",
                    missing = cost - have
                });
            }

            return missing;
        }
        #endregion

        #region Shop
        private List<ShopItemDataVO> GetShopItems()
        {
            return GetList<ShopItemDataVO>("shop_data");
        }

        public bool IsShopEnabled()
        {
            return GetPlayerData().shopEnabled;
        }

        public void SetShopHUDActiveState(bool active)
        {
            GetPlayerData().shopEnabled = active;
        }

        /// <summary>
        /// True when the player has the item's price in its currency.
        /// </summary>
        public bool CanBuyShopItem(ShopItemDataVO shopItem)
        {
            return shopItem.currencyType == ShopItemDataVO.CURRENCY_GEM ? HasHC(shopItem.costAmount) : HasSC(shopItem.costAmount);
        }

        /// <summary>
        /// A copy of the shop item, for the panel to fill.
        /// </summary>
        public ShopItemDataVO GetShopItemById(string id)
        {
            ShopItemDataVO item = GetShopItems().Find(s => s.id == id);
            return item != null ? (ShopItemDataVO)item.Clone() : null;
        }

        public List<ShopItemDataVO> GetAllShopItemsOfCategory(ShopItemCategory category)
        {
            return GetShopItems().FindAll(s => s.shopCategory == category).ConvertAll(s => (ShopItemDataVO)s.Clone());
        }

        /// <summary>
        /// Copies of the shop items the player may see: those not waiting for their object's
        /// discovery.
        /// </summary>
        public List<ShopItemDataVO> GetAllDiscoveredShopItems()
        {
            return GetShopItems().FindAll(s => !s.requiresDiscovery || IsDiscovered(s.objectToSpawn)).ConvertAll(s => (ShopItemDataVO)s.Clone());
        }

        public List<ShopItemDataVO> GetAllDiscoveredShopItemsOfCategory(ShopItemCategory category)
        {
            return GetAllDiscoveredShopItems().FindAll(s => s.shopCategory == category);
        }

        public bool HasSatisfiedCastleUnlockLevel(ShopItemDataVO shopItem)
        {
            return GetPlayerLevelForUI() >= shopItem.castleLevelUnlock;
        }

        public bool HasUnlockedItemInShop(string shopItemId)
        {
            ShopItemDataVO item = GetShopItems().Find(s => s.id == shopItemId);
            return item != null && HasSatisfiedCastleUnlockLevel(item);
        }

        public float GetTimedShopItemsRemainingTime()
        {
            return GetPlayerData().timedShopRemainingTime;
        }

        public void SetTimedShopItemsRemainingTime(float seconds)
        {
            GetPlayerData().timedShopRemainingTime = seconds;
        }

        public List<TimedShopSlotData> GetTimedShopSlotData()
        {
            return GetPlayerData().timedShopSlots;
        }

        public void ClearTimedShopItems()
        {
            GetPlayerData().timedShopSlots.Clear();
        }

        public void SetTimedShopItemSlot(int slotNumber, ShopItemDataVO shopItem, int numAvailable)
        {
            List<TimedShopSlotData> slots = GetPlayerData().timedShopSlots;
            slots.RemoveAll(s => s.slotNumber == slotNumber);
            slots.Add(new TimedShopSlotData { slotNumber = slotNumber, shopItemId = shopItem.id, numRemaining = numAvailable });
        }

        public int GetNumTimedObjectRemaining(int slotNumber)
        {
            TimedShopSlotData slot = GetPlayerData().timedShopSlots.Find(s => s.slotNumber == slotNumber);
            return slot != null ? slot.numRemaining : 0;
        }
        #endregion

        #region Journal and missions
        public bool IsJournalEnabled()
        {
            return GetPlayerData().journalEnabled;
        }

        public void SetJournalHUDActiveState(bool active)
        {
            GetPlayerData().journalEnabled = active;
        }

        public bool HasReachedMaxKnowledgeLevel()
        {
            return GetPlayerData().knowledgeLevel >= GetList<KnowledgeLevelData>("knowledge_level_data").Count - 1;
        }

        public MissionDataVO GetMissionData(string missionId)
        {
            return GetList<MissionDataVO>("mission_data").Find(m => m.id == missionId);
        }

        public List<MissionDataVO> GetAllMissionData()
        {
            return new List<MissionDataVO>(GetList<MissionDataVO>("mission_data"));
        }
        #endregion

        #region Saga
        /// <summary>
        /// Adds saga stamina; it stops at the stamina cap unless allowOverflow, and never goes
        /// below 0.
        /// </summary>
        public void GainSagaStamina(int amount, bool allowOverflow)
        {
            PlayerSagaCampaignData saga = GetPlayerData().playerSagaCampaignData;
            int result = saga.currentStamina + amount;
            if (amount > 0 && !allowOverflow && result > saga.staminaCap)
            {
                result = Math.Max(saga.currentStamina, saga.staminaCap);
            }

            saga.currentStamina = Math.Max(0, result);
        }
        #endregion
    }
}
