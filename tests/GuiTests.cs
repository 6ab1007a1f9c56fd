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
        private static GameObject Find(string name)
        {
            return PlayerLoop.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        internal static string TextOf(string name)
        {
            GameObject found = Find(name);
            Assert.True(found != null, name + " is not shown");
            return found.GetComponent<Text>().text;
        }

        internal static void Click(string name)
        {
            GameObject found = PlayerLoop.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == name && o.GetComponent<Button>() != null);
            Assert.True(found != null, "no button " + name);
            found.GetComponent<Button>().onClick.Invoke();
            TestScene.RunFrames(1);
        }

        private static void TapObject(MergeKingdomMain main, string id)
        {
            GameEntity entity = main.worldController.GetEntityInScene(id, true);
            Touch.Tap(main, entity.row, entity.col);
        }

        private static MergeKingdomMain StartAndOpenKnightCard()
        {
            MergeKingdomMain main = TestScene.StartGame();
            Click("heroCollectionButton");
            Click("game.ui.context.heroesCollection_item.0");
            Assert.Equal("hero_equipment_panel", main.gramGUI.currentState.state);
            return main;
        }

        [Fact]
        public void HudShowsExperienceLevelAndCurrenciesAndFollowsActions()
        {
            MergeKingdomMain main = TestScene.StartGame();
            Assert.Equal("1", TextOf("level"));
            Assert.Equal("0/20", TextOf("experience"));
            Assert.Equal("100", TextOf("softCurrency"));
            Assert.Equal("20", TextOf("hardCurrency"));

            TapObject(main, "coin_1");
            TapObject(main, "star_reward");
            TestScene.RunFrames(60);

            Assert.Equal("105", TextOf("softCurrency"));
            Assert.Equal("2", TextOf("level"));
            Assert.Equal("5/40", TextOf("experience"));
        }

        [Fact]
        public void HeroCollectionOpensFromTheHudAndACardOpensTheHeroCard()
        {
            MergeKingdomMain main = TestScene.StartGame();
            Assert.Equal("True", TextOf("heroCollectionHighlight"));
            Click("heroCollectionButton");
            Assert.Equal("hero_collection_panel", main.gramGUI.currentState.state);
            Assert.StartsWith("heroHighlight", TextOf("game.ui.context.heroesCollection_item.0"));
            Assert.StartsWith("heroDiscovered", TextOf("game.ui.context.heroesCollection_item.1"));

            Click("game.ui.context.heroesCollection_item.0");
            Assert.True(main.gramGUI.IsPanelOpen("hero_card"));
            Assert.False(main.gramGUI.IsPanelOpen("hero_collection_panel"));
            Assert.Equal("Knight", TextOf("heroName"));
            Assert.Equal("0", TextOf("heroStarLevel"));
        }

        [Fact]
        public void StarUpAndPromotionWhenAffordableAndRefusedWhenNot()
        {
            MergeKingdomMain main = StartAndOpenKnightCard();
            Assert.Equal("5/5", TextOf("heroStones"));
            Click("promote");
            Assert.Equal("1", TextOf("heroStarLevel"));
            Assert.Equal("0/10", TextOf("heroStones"));
            Assert.Equal("False", TextOf("heroStarUpEnabled"));
            Click("promote");
            Assert.Equal("1", TextOf("heroStarLevel"));

            Click("weapon");
            Click("levelCap");
            Assert.True(main.gramGUI.IsPanelOpen("gear_explalation"));
            Assert.Equal("0", TextOf("heroPromotionLevel"));
            Click("close");

            Click("weapon");
            Click("levelCap");
            Assert.False(main.gramGUI.IsPanelOpen("gear_explalation"));
            Assert.Equal("1", TextOf("heroPromotionLevel"));
            Assert.Equal("1", TextOf("heroStarLevel"));
        }

        [Fact]
        public void MissingCraftingResourcesOpenTheGemShopWithoutGemsAndAreBoughtWithThem()
        {
            MergeKingdomMain main = TestScene.StartGame();
            main.dataProvider.SpendGem(20);
            Click("craftingButton");
            Assert.StartsWith("sword_2", TextOf("ui.game.crafting_list_items.1"));
            Click("ui.game.crafting_list_items.1");
            Assert.True(main.gramGUI.IsPanelOpen("crafting_buy_resources"));
            int cost = int.Parse(TextOf("buyResourcesCost"));
            Assert.InRange(cost, 1, 20);

            Click("buyResources");
            Assert.True(main.gramGUI.IsPanelOpen("currency_shop_popup"));
            Assert.Equal("GemPack", TextOf("currencyShopType"));
            Assert.Equal(cost.ToString(), TextOf("currencyShopMissing"));
            Click("currencyShopClose");
            Assert.False(main.gramGUI.IsPanelOpen("currency_shop_popup"));

            main.dataProvider.AddHardCurrency(20);
            Click("buyResources");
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
            Assert.Equal("Level 2", TextOf("levelUpLevel"));
            Assert.Equal("A new chest arrives", TextOf("levelUpText0"));
            Click("levelUpClose");
            Assert.False(main.gramGUI.IsPanelOpen("levelup_popup"));
        }

        [Fact]
        public void BackClosesTheTopPanel()
        {
            MergeKingdomMain main = StartAndOpenKnightCard();
            Click("weapon");
            Click("levelCap");
            Assert.True(main.gramGUI.IsPanelOpen("gear_explalation"));

            Click("back");
            Assert.False(main.gramGUI.IsPanelOpen("gear_explalation"));
            Assert.True(main.gramGUI.IsPanelOpen("hero_card"));
            Click("back");
            Assert.False(main.gramGUI.IsPanelOpen("hero_card"));
            Assert.Equal("game", main.gramGUI.currentState.state);
            Assert.True(main.gramGUI.IsPanelOpen("top_bar"));
        }
    }
}
