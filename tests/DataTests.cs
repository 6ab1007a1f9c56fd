/*
 * Checks the game data layer over the shipped default data: currencies and their cap, experience
 * and levels, hero power, crafting, the shop, and saving the player. Each test builds a
 * DataProvider on a fresh persistent folder with an empty entity world, so no state carries over.
 * Save tests pair the provider with a PlayerPrefsDB inside a PersistenceManager. Reloading
 * PlayerPrefs and building a second provider and manager stands for a restart. Expected numbers
 * come from the default data: 100 soft currency, 20 gems, a 20-experience first threshold and a
 * soft currency cap of 500 at level 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Services.Database;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The game data, its rules and the player's save (DataProvider, PersistenceManager).
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Both resets come before construction, because the provider reads the save and the world
        /// as it is built.
        /// </summary>
        private static DataProvider NewProvider()
        {
            TestScene.NewPersistentFolder();
            TestScene.ClearEntities();

            return new DataProvider("Data/default/");
        }

        [Fact]
        public void CurrencySpendRefusesWhenShortAndGainStopsAtTheCap()
        {
            var data = NewProvider();
            Assert.Equal(100, data.GetSoftCurrency());
            Assert.Equal(20, data.GetHardCurrency());

            // A spend larger than the balance returns false and changes nothing. 25 against 20
            // gems is refused, and 15 then leaves 5.
            Assert.False(data.SpendGem(25));
            Assert.Equal(20, data.GetHardCurrency());
            Assert.True(data.SpendGem(15));
            Assert.Equal(5, data.GetHardCurrency());
            Assert.False(data.SpendSoftCurrency(101));
            Assert.Equal(100, data.GetSoftCurrency());

            double heard = -1;
            data.OnSoftCurrencyChanged += amount => heard = amount;
            // 100 plus 1000 stops at the level-0 cap, so both the balance and the value passed to
            // OnSoftCurrencyChanged are 500.
            data.AddSoftCurrency(1000);
            Assert.Equal(data.GetMaxSoftCurrCapacity(), data.GetSoftCurrency());
            Assert.Equal(500, heard);
            // With the second argument true the cap is not applied: 500 plus 50 gives 550.
            data.AddSoftCurrency(50, true);
            Assert.Equal(550, data.GetSoftCurrency());

            // A negative amount is refused. Adding 3 wood piles to the 2 in the default data gives
            // 5.
            Assert.False(data.AddResourceOfType(GameObjectType.STONE, -1));
            Assert.True(data.AddResourceOfType(GameObjectType.WOOD_PILE, 3));
            Assert.Equal(5, data.GetResourceOfTypeAmount(GameObjectType.WOOD_PILE));
        }

        [Fact]
        public void ExperiencePastAThresholdRaisesTheLevel()
        {
            var data = NewProvider();
            Assert.Equal(0, data.GetPlayerLevel());
            Assert.Equal(1, data.GetPlayerLevelForUI());

            // Gaining experience does not change the level by itself; CalculateKingdomLevel
            // applies it. 19 stays below the threshold of 20, and one more point reaches level 1,
            // which the UI shows as 2.
            data.GainExperience(19);
            data.CalculateKingdomLevel();
            Assert.Equal(0, data.GetPlayerLevel());

            data.GainExperience(1);
            data.CalculateKingdomLevel();
            Assert.Equal(1, data.GetPlayerLevel());
            Assert.Equal(2, data.GetPlayerLevelForUI());
            Assert.Equal(20, data.GetExperienceRequired(1));
            Assert.Equal("level_2_reward", data.GetPlayerActionForLevel(1));
            // The cap follows the level: it is 1000 at level 1, against 500 at level 0.
            Assert.Equal(1000, data.GetMaxSoftCurrCapacity());

            data.GainExperience(1000);
            data.CalculateKingdomLevel();
            Assert.True(data.HasReachedMaxLevel());
        }

        [Fact]
        public void SaveRoundTripsThroughThePersistencyService()
        {
            var data = NewProvider();
            var database = new PlayerPrefsDB();
            database.Awake();
            var persistence = new PersistenceManager(data, database);
            // An empty store makes a new player, seeded from the default data with an 8-row grid
            // and a chest_wood on the map.
            Assert.True(persistence.IsNewPlayer);
            Assert.Equal(8, persistence.PlayerData.gridRows);
            Assert.Contains(persistence.PlayerData.mapObjects, o => o.id == "chest_wood");

            data.AddSoftCurrency(42);
            data.GainExperience(25);
            persistence.PlayerData.AddHeroStone("archer_stone", 2);
            persistence.SavePlayerData();

            PlayerPrefs.Reload();
            var nextDatabase = new PlayerPrefsDB();
            nextDatabase.Awake();
            var nextData = new DataProvider("Data/default/");
            var next = new PersistenceManager(nextData, nextDatabase);
            Assert.False(next.IsNewPlayer);
            // After the restart the save gives 100 plus 42 = 142 coins, and the 25 experience
            // points, past the threshold of 20, give level 1.
            Assert.Equal(142, nextData.GetSoftCurrency());
            Assert.Equal(1, nextData.GetPlayerLevel());
            Assert.Equal(2, next.PlayerData.cummulativeHeroStones.Find(s => s.stoneId == "archer_stone").amount);
            Assert.Equal(persistence.PlayerData.mapObjects.Count, next.PlayerData.mapObjects.Count);
        }

        [Fact]
        public void SaveTakesTheWorldsObjectsOnceAttached()
        {
            var data = NewProvider();
            var database = new PlayerPrefsDB();
            database.Awake();
            var persistence = new PersistenceManager(data, database);
            // Once a world is attached, a save takes map objects from the game entities rather
            // than the default list.
            persistence.AttachWorld(null);

            var chest = Contexts.sharedInstance.game.CreateEntity();
            chest.AddGameObject("chest_saga_campaign", false, false, 7, 4, GameObjectType.CHEST, false);
            chest.AddLootContainer(new List<string> { "gem_1" });
            var spirit = Contexts.sharedInstance.game.CreateEntity();
            spirit.AddGameObject("phoenix_1", false, false, 8, 1, GameObjectType.PHOENIX_SPIRIT, true);
            persistence.SavePlayerData();

            // Of the two entities only the chest is saved; the phoenix spirit, created with true
            // as the last argument, is not. The chest keeps uniqueId 7 and its loot.
            var saved = Assert.Single(persistence.PlayerData.mapObjects);
            Assert.Equal(7, saved.uniqueId);
            Assert.Equal(new List<string> { "gem_1" }, saved.loot);

            var restored = Contexts.sharedInstance.game.CreateEntity();
            restored.AddGameObject("chest_saga_campaign", false, false, 0, 4, GameObjectType.CHEST, false);
            restored.AddLootContainer(new List<string>());
            // ApplyTo overwrites the new entity's uniqueId (0) and empty loot with the saved
            // values.
            saved.ApplyTo(restored);
            Assert.Equal(7, restored.gameObject.uniqueId);
            Assert.Equal("gem_1", restored.lootContainer.loot.Single());
        }

        [Fact]
        public void CombatDataReachesTheMockBackend()
        {
            var data = NewProvider();
            // The database is never awakened here. A hero needs a hut and a hero level before its
            // combat data is sent, and the mock backend reports success through the first
            // callback.
            var persistence = new PersistenceManager(data, new PlayerPrefsDB());
            var hero = Contexts.sharedInstance.game.CreateEntity();
            hero.AddGameObject("knight_hut_1", false, false, 1, 1, GameObjectType.KNIGHT_HUT, false);
            hero.AddHut(0, "knight_1");
            hero.AddHeroLevel(0f, 0, 0, 4);

            bool ok = false;
            Exception failure = null;
            persistence.SavePlayerCombatData(() => ok = true, e => failure = e);
            Assert.True(ok);
            Assert.Null(failure);
        }

        [Fact]
        public void HeroStarsAndGearRaisePowerAndStonesAreNotOverspent()
        {
            var data = NewProvider();
            // The arguments after the type are level progress, level, stars and gear ids. One
            // star, and then a sword on top of it, each raise the power.
            int plain = data.GetHeroPower(GameObjectType.KNIGHT, 0f, 0, 0, new List<string>());
            int starred = data.GetHeroPower(GameObjectType.KNIGHT, 0f, 0, 1, new List<string>());
            int geared = data.GetHeroPower(GameObjectType.KNIGHT, 0f, 0, 1, new List<string> { "sword_1" });
            Assert.True(plain > 0 && starred > plain && geared > starred);
            // A hut type with null gear and a calculation record for knight_1 must agree.
            Assert.Equal(data.GetHeroPower(GameObjectType.KNIGHT_HUT, 0f, 0, 0, null), data.GetHeroPower(new HeroCalculationData { heroId = "knight_1" }));

            HeroStats stats = data.CalculateHeroStats(GameObjectType.KNIGHT, 0f, 0, 0, new List<string> { "sword_1" });
            Assert.Equal(25, stats.totalFlatDamage);
            Assert.Equal(200, stats.maxHP);
            // Level and star lookups outside the table give null rather than throwing; 5
            // experience is still level 0.
            Assert.Equal(0, data.GetHeroLevelData(5f).level);
            Assert.Null(data.GetHeroLevelData(-1));
            Assert.Null(data.GetStarLevelData(9));

            PlayerData player = data.GetPlayerData();
            // The default data holds 5 knight stones, so 6 is refused and 5 empties the stack to
            // 0.
            Assert.False(player.ConsumeHeroStone("knight_stone", 6));
            Assert.True(player.ConsumeHeroStone("knight_stone", 5));
            Assert.Equal(0, player.cummulativeHeroStones.Find(s => s.stoneId == "knight_stone").amount);
        }

        [Fact]
        public void ShippedDataReachesEveryActionTypeAndNamesOnlyKnownIds()
        {
            var data = NewProvider();
            // Init loads every data table, which the reference checks below need.
            data.Init();
            List<ActionData> actions = data.GetData<DataRoot<ActionData>>("action_data").root;
            foreach (ActionType type in Enum.GetValues(typeof(ActionType)))
            {
                Assert.Contains(actions, a => a.type == type);
            }

            foreach (ActionData action in actions)
            {
                // Each non-empty reference must resolve: chained actions, result objects, loot ids
                // and loot pools. The action id is the failure message.
                Assert.True(string.IsNullOrEmpty(action.chainedAction) || data.GetAction(action.chainedAction) != null, action.id);
                Assert.True(string.IsNullOrEmpty(action.resultId) || data.GetObject(action.resultId) != null, action.id);
                Assert.True(string.IsNullOrEmpty(action.spawnLootId) || data.GetLootData(action.spawnLootId) != null, action.id);
                Assert.True(string.IsNullOrEmpty(action.lootPoolId) || data.GetWeightedLootDataFromPool(action.lootPoolId) != null, action.id);
            }

            // Every action slot on every object must name a known action, and every new player's
            // map object must name a known object.
            foreach (ObjectDataVO objectData in data.GetData<ObjectDataRoot>("object_data").root)
            {
                foreach (string actionId in new[] { objectData.actionOnTap, objectData.actionOnDragEnd, objectData.actionOnSpawn, objectData.actionOnHeal, objectData.timedAction })
                {
                    Assert.True(string.IsNullOrEmpty(actionId) || data.GetAction(actionId) != null, objectData.id + " " + actionId);
                }
            }

            foreach (MapObjectData mapObject in data.CreateNewPlayerData().mapObjects)
            {
                Assert.NotNull(data.GetObject(mapObject.id));
            }

            // These ids are named by code rather than by the data files, so they are checked one
            // by one.
            Assert.NotNull(data.GetObject("loot_bubble_0"));
            Assert.NotNull(data.GetAction("spawn_coin_bag_in_code"));
            Assert.Equal("collect_coin", data.GetData<BrataRen.Framework.Tutorial.TutorialEvents>("tutorial_events").collectCoin);
        }

        [Fact]
        public void CraftingListsMissingResourcesAndShopChecksThePrice()
        {
            var data = NewProvider();
            CraftingData sword = data.GetAllCraftingData().Find(c => c.id == "sword_2");
            // sword_2 is short of 8 of its first resource, wood_1, and 5 of its second.
            List<CraftingResourceData> missing = data.GetMissingResourceListForCraftingItem(sword);
            Assert.Equal(new[] { 8, 5 }, missing.Select(m => m.missing));
            Assert.Equal("wood_1", missing[0].id);
            Assert.False(data.HasAllRequiredItems(sword));

            ShopItemDataVO stone = data.GetShopItemById("shop_knight_stone");
            Assert.True(data.CanBuyShopItem(stone));
            // The knight stone is affordable, but the castle level it needs is not yet reached.
            Assert.False(data.HasSatisfiedCastleUnlockLevel(stone));
        }
    }
}
