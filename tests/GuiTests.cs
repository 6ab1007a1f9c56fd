/*
 * Drives the game's GUI as a player would, over a scene that the start builds from the default
 * data. Taps land on world cells, clicks go to buttons by name, and frames run so actions can
 * finish. Asserts read displayed text through TextOf and the open panels and current state from
 * gramGUI. The tests cover the HUD, the hero collection and hero card, star-up and promotion,
 * buying missing crafting resources with gems, the level-up popup and the back stack.
 * StartAndOpenKnightCard is the shared path to the first hero's card.
 */
using System.Linq;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The GUI of the game as its start builds it over the default data: HUD, hero collection,
    /// hero card, crafting, level-up popup and the back stack, driven as the host drives them
    /// (touches, clicks on buttons by name, frames).
    /// </summary>
    public class GuiTests
    {
        private static void TapObject(MergeKingdomMain main, string id)
        {
            // The entity is found by its id in the scene, and the tap is sent to its row and
            // column.
            GameEntity entity = main.worldController.GetEntityInScene(id, true);
            Touch.Tap(main, entity.row, entity.col);
        }

        private static MergeKingdomMain StartAndOpenKnightCard()
        {
            MergeKingdomMain main = TestScene.StartGame();
            TestScene.Click("heroCollectionButton");
            TestScene.Click("game.ui.context.heroesCollection_item.0");
            // Clicking the first collection item switches the GUI state to hero_equipment_panel;
            // the other tests start from there.
            Assert.Equal("hero_equipment_panel", main.gramGUI.currentState.state);
            return main;
        }

        [Fact]
        public void HudShowsExperienceLevelAndCurrenciesAndFollowsActions()
        {
            MergeKingdomMain main = TestScene.StartGame();
            Assert.Equal("1", TestScene.TextOf("level"));
            Assert.Equal("0/20", TestScene.TextOf("experience"));
            Assert.Equal("100", TestScene.TextOf("softCurrency"));
            Assert.Equal("20", TestScene.TextOf("hardCurrency"));

            TapObject(main, "coin_1");
            TapObject(main, "star_reward");
            // Tapping only starts the actions, so the asserts wait 60 frames. By then the coin has
            // added 5 (100 to 105) and the star reward has raised the level to 2, showing 5/40
            // toward the next threshold.
            TestScene.RunFrames(60);

            Assert.Equal("105", TestScene.TextOf("softCurrency"));
            Assert.Equal("2", TestScene.TextOf("level"));
            Assert.Equal("5/40", TestScene.TextOf("experience"));
        }

        [Fact]
        public void HeroCollectionOpensFromTheHudAndACardOpensTheHeroCard()
        {
            MergeKingdomMain main = TestScene.StartGame();
            Assert.Equal("True", TestScene.TextOf("heroCollectionHighlight"));
            TestScene.Click("heroCollectionButton");
            Assert.Equal("hero_collection_panel", main.gramGUI.currentState.state);
            // Collection items report their highlight state as text: the first item is highlighted
            // and the second is only discovered.
            Assert.StartsWith("heroHighlight", TestScene.TextOf("game.ui.context.heroesCollection_item.0"));
            Assert.StartsWith("heroDiscovered", TestScene.TextOf("game.ui.context.heroesCollection_item.1"));

            TestScene.Click("game.ui.context.heroesCollection_item.0");
            // Opening the card closes the collection panel rather than stacking it.
            Assert.True(main.gramGUI.IsPanelOpen("hero_card"));
            Assert.False(main.gramGUI.IsPanelOpen("hero_collection_panel"));
            Assert.Equal("Knight", TestScene.TextOf("heroName"));
            Assert.Equal("0", TestScene.TextOf("heroStarLevel"));
        }

        [Fact]
        public void StarUpAndPromotionWhenAffordableAndRefusedWhenNot()
        {
            MergeKingdomMain main = StartAndOpenKnightCard();
            Assert.Equal("5/5", TestScene.TextOf("heroStones"));
            // Star-up spends all 5 stones: the star level goes to 1, the counter becomes 0 of the
            // next 10, and the button is disabled, so a second click changes nothing.
            TestScene.Click("promote");
            Assert.Equal("1", TestScene.TextOf("heroStarLevel"));
            Assert.Equal("0/10", TestScene.TextOf("heroStones"));
            Assert.Equal("False", TestScene.TextOf("heroStarUpEnabled"));
            TestScene.Click("promote");
            Assert.Equal("1", TestScene.TextOf("heroStarLevel"));

            // The first weapon and levelCap clicks open the gear explanation, and promotion stays
            // at 0. The same clicks after closing it promote to 1 without the panel.
            TestScene.Click("weapon");
            TestScene.Click("levelCap");
            Assert.True(main.gramGUI.IsPanelOpen("gear_explalation"));
            Assert.Equal("0", TestScene.TextOf("heroPromotionLevel"));
            TestScene.Click("close");

            TestScene.Click("weapon");
            TestScene.Click("levelCap");
            Assert.False(main.gramGUI.IsPanelOpen("gear_explalation"));
            Assert.Equal("1", TestScene.TextOf("heroPromotionLevel"));
            Assert.Equal("1", TestScene.TextOf("heroStarLevel"));
        }

        [Fact]
        public void PromotionGoesThroughForAHeroWithoutAHut()
        {
            MergeKingdomMain main = StartAndOpenKnightCard();
            // Removing the hut must not block promotion: a single levelCap click still promotes to
            // 1.
            main.worldController.GetEntityInScene("knight_hut_1", true).RemoveHut();

            TestScene.Click("levelCap");

            Assert.Equal("1", TestScene.TextOf("heroPromotionLevel"));
        }

        [Fact]
        public void MissingCraftingResourcesOpenTheGemShopWithoutGemsAndAreBoughtWithThem()
        {
            MergeKingdomMain main = TestScene.StartGame();
            // Spending all 20 gems first makes the purchase unaffordable.
            main.dataProvider.SpendGem(20);
            UIDataContext.SetCraftingAvailable(true);
            TestScene.Click("craftingButton");
            Assert.StartsWith("sword_2", TestScene.TextOf("ui.game.crafting_list_items.1"));
            TestScene.Click("ui.game.crafting_list_items.1");
            Assert.True(main.gramGUI.IsPanelOpen("crafting_buy_resources"));
            int cost = int.Parse(TestScene.TextOf("buyResourcesCost"));
            // The cost is shown as text and must be between 1 and the 20 gems added later.
            Assert.InRange(cost, 1, 20);

            TestScene.Click("buyResources");
            Assert.True(main.gramGUI.IsPanelOpen("currency_shop_popup"));
            Assert.Equal("GemPack", TestScene.TextOf("currencyShopType"));
            // Without gems, buying opens the gem pack shop, which shows the shortfall as the whole
            // cost.
            Assert.Equal(cost.ToString(), TestScene.TextOf("currencyShopMissing"));
            TestScene.Click("currencyShopClose");
            Assert.False(main.gramGUI.IsPanelOpen("currency_shop_popup"));

            main.dataProvider.AddHardCurrency(20);
            TestScene.Click("buyResources");
            // With 20 gems the cost is deducted and the popup closes.
            Assert.Equal(20 - cost, main.dataProvider.GetHardCurrency());
            // Bought, the resources go into crafting the sword at once.
            Assert.Equal("sword_2", main.dataProvider.GetAllSavedCraftingData().Single().id);
            Assert.False(main.gramGUI.IsPanelOpen("crafting_buy_resources"));
        }

        [Fact]
        public void LevelUpPopupAppearsOnLevelUp()
        {
            MergeKingdomMain main = TestScene.StartGame();
            Assert.False(main.gramGUI.IsPanelOpen("levelup_popup"));
            TapObject(main, "star_reward");
            TestScene.RunFrames(60);
            Assert.True(main.gramGUI.IsPanelOpen("levelup_popup"));
            // The popup shows the new level and the first reward line from the default data.
            Assert.Equal("Level 2", TestScene.TextOf("levelUpLevel"));
            Assert.Equal("A new chest arrives", TestScene.TextOf("levelUpText0"));
            TestScene.Click("levelUpClose");
            Assert.False(main.gramGUI.IsPanelOpen("levelup_popup"));
        }

        [Fact]
        public void BackClosesTheTopPanel()
        {
            MergeKingdomMain main = StartAndOpenKnightCard();
            TestScene.Click("weapon");
            TestScene.Click("levelCap");
            Assert.True(main.gramGUI.IsPanelOpen("gear_explalation"));

            // Back closes only the top panel, so two presses lead from the gear explanation
            // through the hero card to the game state with the top bar.
            TestScene.Click("back");
            Assert.False(main.gramGUI.IsPanelOpen("gear_explalation"));
            Assert.True(main.gramGUI.IsPanelOpen("hero_card"));
            TestScene.Click("back");
            Assert.False(main.gramGUI.IsPanelOpen("hero_card"));
            Assert.Equal("game", main.gramGUI.currentState.state);
            Assert.True(main.gramGUI.IsPanelOpen("top_bar"));
        }
    }
}
