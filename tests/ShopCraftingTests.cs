using System.Linq;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// Buying in the shop and crafting, from the game's start over the default data, driven by
    /// taps and clicks on the buttons by name as the host drives them (TestScene's helpers).
    /// </summary>
    public class ShopCraftingTests
    {
        [Fact]
        public void ShopItemsAreBoughtWithCoinsAndGemsAndAnUnaffordableOneOpensTheGemShop()
        {
            MergeKingdomMain main = TestScene.StartGame();
            DataProvider data = main.dataProvider;
            GameEntity star = main.worldController.GetEntityInScene("star_reward", true);
            Touch.Tap(main, star.row, star.col);
            TestScene.RunFrames(60);
            TestScene.Click("levelUpClose");
            GameEntity pedestal = main.worldController.GetEntityInScene("archer_pedestal", true);
            Touch.Tap(main, pedestal.row, pedestal.col);
            TestScene.Click("heroPedestalExpanded.shop");
            int chests = data.GetNumEntityWithId("chest_wood");

            TestScene.Click("game.ui.shop.items_list.0");
            Assert.Equal(50, data.GetSoftCurrency());
            Assert.Equal(chests + 1, data.GetNumEntityWithId("chest_wood"));

            TestScene.Click("shopTab.HERO");
            TestScene.Click("game.ui.shop.items_list.0");
            TestScene.Click("game.ui.shop.items_list.0");
            Assert.Equal(0, data.GetHardCurrency());
            Assert.Equal(3, data.GetNumEntityWithId("knight_stone"));
            Assert.StartsWith("shop_knight_stone cantAfford", TestScene.TextOf("game.ui.shop.items_list.0"));

            TestScene.Click("game.ui.shop.items_list.0");
            Assert.Equal(3, data.GetNumEntityWithId("knight_stone"));
            Assert.True(main.gramGUI.IsPanelOpen("currency_shop_popup"));
            Assert.Equal("10", TestScene.TextOf("currencyShopMissing"));
        }

        [Fact]
        public void CraftingOpensOnceTheForgeIsHealedAndItemButtonsFollowTheItemsStates()
        {
            MergeKingdomMain main = TestScene.StartGame();
            DataProvider data = main.dataProvider;
            GameEntity knight = main.worldController.GetEntityInScene("knight_hut_1", true);
            GameEntity spirit = main.worldController.GetEntityInScene("phoenix_spirit_1", true);
            data.AddResourceOfType(GameObjectType.WOOD_PILE, 8);
            data.AddResourceOfType(GameObjectType.STONE, 5);

            // Crafting opens once a phoenix heals the Old Forge.
            Assert.False(TestScene.Clickable("craftingButton"));
            Touch.Tap(main, spirit.row, spirit.col);
            TestScene.RunFrames(30);
            TestScene.Click("craftingButton");

            // sword_2's resources are at hand: crafted at once from them and the knight's sword_1,
            // and the top bar's total power drops with the knight's weapon.
            TestScene.Click("ui.game.crafting_list_items.1");
            Assert.False(main.gramGUI.IsPanelOpen("crafting_buy_resources"));
            Assert.Equal(0, data.GetResourceOfTypeAmount(GameObjectType.WOOD_PILE) + data.GetResourceOfTypeAmount(GameObjectType.STONE));
            Assert.Equal(50, data.GetSoftCurrency());
            Assert.Null(knight.gearHolder.gearSlots[0].gearId);
            Assert.Equal("39", TestScene.TextOf("totalPower"));
            Assert.Equal("sword_2 00:00:59", TestScene.TextOf("ui.game.crafting_slots_list_items.0"));

            // Without a sword_1 left, sword_2's button does nothing.
            TestScene.Click("ui.game.crafting_list_items.1");
            Assert.False(main.gramGUI.IsPanelOpen("crafting_buy_resources"));
            Assert.Single(data.GetAllSavedCraftingData());

            // Short of gold, sword_1 opens the coin shop and spends nothing.
            data.SpendSoftCurrency(40);
            TestScene.Click("ui.game.crafting_list_items.0");
            Assert.False(main.gramGUI.IsPanelOpen("crafting_buy_resources"));
            Assert.Equal("CoinPack", TestScene.TextOf("currencyShopType"));
            Assert.Equal("10", TestScene.TextOf("currencyShopMissing"));
            Assert.Equal(20, data.GetHardCurrency());
            TestScene.Click("currencyShopClose");

            // With its gold, sword_1 lacks its 5 wood: bought with gems, then crafted.
            data.AddSoftCurrency(40, false);
            TestScene.Click("ui.game.crafting_list_items.0");
            TestScene.Click("buyResources");
            Assert.Equal(new[] { "sword_2", "sword_1" }, data.GetAllSavedCraftingData().Select(s => s.id));
            Assert.Equal(30, data.GetSoftCurrency());

            TestScene.RunFrames(30 * 61);
            Assert.Empty(data.GetAllSavedCraftingData());
            Assert.Equal(1, data.GetNumEntityWithId("sword_2"));
            TestScene.Click("craftingClose");
            TestScene.Click("heroCollectionButton");
            TestScene.Click("game.ui.context.heroesCollection_item.0");
            TestScene.Click("weapon");
            Assert.Equal("sword_1", knight.gearHolder.gearSlots[0].gearId);
            Assert.Equal(0, data.GetNumEntityWithId("sword_1"));

            PlayerLoop.SendApplicationQuit();
            TestScene.StartGame(false);
            Assert.True(TestScene.Clickable("craftingButton"));
        }
    }
}
