/*
 * The player's save: currencies and resources, kingdom experience and level, heroes' stones and
 * teams, unlocked features, shop and crafting state, and the world (grid size, the cells that are
 * not plain living land, the objects on the map and the knights). A new player's save is the
 * initial_player_data file; PersistenceManager stores it as JSON.
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    public class PlayerData
    {
        // currencies
        public double softCurrency;
        public double hardCurrency;
        public Dictionary<GameObjectType, int> resources = new Dictionary<GameObjectType, int>();

        // kingdom experience
        public int experience;
        public int level;
        public bool isPre_1_29_0_ExperienceSystem;
        public int knowledge;
        public int knowledgeLevel;

        // heroes
        public List<CummulativeHeroStone> cummulativeHeroStones = new List<CummulativeHeroStone>();
        public List<string> teamHeroes = new List<string>();
        public List<PlayerHeroQuestObject> heroQuestObjects = new List<PlayerHeroQuestObject>();
        public PlayerDungeonCampaignData playerDungeonCampaignData = new PlayerDungeonCampaignData();
        public PlayerSagaCampaignData playerSagaCampaignData = new PlayerSagaCampaignData();
        public string rankId;

        // counters
        public int currentFeatherQuantity;
        public int currentTokens;
        public float currentTokenRegenTime;
        public int harvesterCurrentActions;
        public int harvesterMaxActions;

        // features
        public bool hasUnlockedPVPArena;
        public bool shopEnabled;
        public bool craftingEnabled;
        public bool journalEnabled;
        public List<string> discoveredItems = new List<string>();

        // shop and crafting
        public List<TimedShopSlotData> timedShopSlots = new List<TimedShopSlotData>();
        public float timedShopRemainingTime;
        public List<PlayerCraftingObject> craftingSlots = new List<PlayerCraftingObject>();

        // actions waiting to run (ids), oldest first
        public List<string> storedActions = new List<string>();

        // world
        public long lastUniqueId;
        public int gridRows;
        public int gridColumns;
        public List<CellData> cells = new List<CellData>();
        public List<MapObjectData> mapObjects = new List<MapObjectData>();
        public List<MapObjectData> knightObjects = new List<MapObjectData>();
        public List<MissionRecord> missions = new List<MissionRecord>();
        public long saveTime;

        /// <summary>
        /// Adds stones to the running total of that stone id (a new entry when there is none yet,
        /// also for an amount of 0).
        /// </summary>
        public void AddHeroStone(string stoneId, int amount)
        {
            CummulativeHeroStone stone = cummulativeHeroStones.Find(c => c.stoneId == stoneId);
            if (stone == null)
            {
                stone = new CummulativeHeroStone { stoneId = stoneId };
                cummulativeHeroStones.Add(stone);
            }

            stone.amount += amount;
        }

        /// <summary>
        /// Takes stones from that stone id; refuses (false, nothing taken) when there are fewer.
        /// </summary>
        public bool ConsumeHeroStone(string stoneId, int amount)
        {
            CummulativeHeroStone stone = cummulativeHeroStones.Find(c => c.stoneId == stoneId);
            if (stone == null || stone.amount < amount)
            {
                return false;
            }

            stone.amount -= amount;
            return true;
        }

        /// <summary>
        /// A promoted hero gets a new object id: its dungeon hp moves to the new id.
        /// </summary>
        public void UpdateHeroIdForDungeonHp(string oldHeroId, string newHeroId)
        {
            foreach (DungeonCampaingHeroeHp heroHp in playerDungeonCampaignData.dungeonCampaingHeroeHps)
            {
                if (heroHp.heroId == oldHeroId)
                {
                    heroHp.heroId = newHeroId;
                }
            }
        }
    }
}
