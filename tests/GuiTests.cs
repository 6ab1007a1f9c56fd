using System.Linq;
using System.Reflection;
using BrataRen.Framework.Audio;
using BrataRen.Framework.GUI;
using BrataRen.Framework.IsoMath;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.UI;
using BrataRen.MergeKingdom.UI.Controller;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The GUI over the world of the default data: HUD, hero collection, hero card, crafting,
    /// level-up popup and the back stack, driven as the host drives them (clicks on buttons by
    /// name, frames).
    /// </summary>
    public class GuiTests
    {
        private GramGUI gramGUI;
        private DataProvider dataProvider;
        private WorldController worldController;
        private ActionController actionController;
        private CraftingBuyResourcesController craftingBuyResourcesController;

        private void StartGame()
        {
            TestScene.NewPersistentFolder();
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities())
            {
                Contexts.sharedInstance.game.DestroyEntity(entity);
            }
            ServiceLocator locator = ServiceLocator.Instance;
            PlayerPrefsDB database = new PlayerPrefsDB(true, "");
            locator.RegisterService<IPersistencyService>(database);
            dataProvider = new DataProvider("Data/default/");
            locator.RegisterService(dataProvider);
            locator.RegisterService(new IsoTransform());
            locator.RegisterService(new AudioService());
            locator.RegisterService<IAnalyticsService>(new AnalyticsService());
            locator.StartServices();
            dataProvider.Init();

            UIDataContext uiDataContext = new UIDataContext("ui");
            gramGUI = new GameObject("GramGUI").AddComponent<GramGUI>();
            locator.RegisterService(gramGUI);
            MergeKingdomGUILayout.Register(gramGUI, uiDataContext);

            GridController gridController = new GridController();
            worldController = new WorldController(gridController);
            ObjectFactory objectFactory = new ObjectFactory(gridController);
            locator.RegisterService(objectFactory);
            PersistenceManager persistenceManager = new PersistenceManager(dataProvider);
            worldController.BuildWorld(persistenceManager.PlayerData);
            persistenceManager.AttachWorld(gridController);
            typeof(GameTracker).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            GameTracker.Initialize();
            GameTracker.WorldController = worldController;

            GridRenderController gridRenderController = new GridRenderController(gridController);
            MissionController missionController = new MissionController();
            HealController healController = new HealController(gridController, gridRenderController, worldController, missionController, persistenceManager);
            actionController = new ActionController(worldController, gridController, healController, missionController, new ContainerStateController(), persistenceManager, gridRenderController, new ObjectUITweenController(), new CameraContainerController());
            healController.Initialize();
            actionController.Initialize();

            ShopPanelController shopPanelController = new ShopPanelController();
            craftingBuyResourcesController = new CraftingBuyResourcesController(shopPanelController);
            CraftingPanelController craftingPanelController = new CraftingPanelController(craftingBuyResourcesController);
            TotalPowerIndicatorHUDController totalPowerIndicatorHUDController = new TotalPowerIndicatorHUDController(worldController);
            new TeamSelectionPanelController(persistenceManager);
            new HeroCollectionHUDController(worldController);
            new HeroCollectionController(worldController, shopPanelController);
            new HeroCardPanelController(persistenceManager, actionController, worldController, craftingPanelController, totalPowerIndicatorHUDController);
            new LevelUpPopupController();
            new TopBarHUDController(totalPowerIndicatorHUDController).Initialize();
            gramGUI.ChangeState(GramGUI.DEFAULT_STATE);
            TestScene.RunFrames(1);
        }

        private static GameObject Find(string name)
        {
            return PlayerLoop.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }

        private static string TextOf(string name)
        {
            GameObject found = Find(name);
            Assert.True(found != null, name + " is not shown");
            return found.GetComponent<Text>().text;
        }

        private static void Click(string name)
        {
            GameObject found = PlayerLoop.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == name && o.GetComponent<Button>() != null);
            Assert.True(found != null, "no button " + name);
            found.GetComponent<Button>().onClick.Invoke();
        }

        private void OpenKnightCard()
        {
            Click("heroCollectionButton");
            GameObject knightCard = Find("game.ui.context.heroesCollection_item.0");
            Assert.NotNull(knightCard);
            Click(knightCard.name);
            Assert.Equal("hero_equipment_panel", gramGUI.currentState.state);
        }

        [Fact]
        public void HudShowsExperienceLevelAndCurrenciesAndFollowsAnAction()
        {
            StartGame();
            Assert.Equal("1", TextOf("level"));
            Assert.Equal("0/20", TextOf("experience"));
            Assert.Equal("100", TextOf("softCurrency"));
            Assert.Equal("20", TextOf("hardCurrency"));

            actionController.HandleAction(new ActionData { type = ActionType.EXPERIENCE, resultCount = 5 });
            actionController.HandleAction(new ActionData { type = ActionType.COLLECT_SC_OVERFLOW, resultCount = 50 });
            actionController.HandleAction(new ActionData { type = ActionType.COLLECT_GEMS, resultCount = 5 });
            TestScene.RunFrames(120);

            Assert.Equal("5/20", TextOf("experience"));
            Assert.Equal("150", TextOf("softCurrency"));
            Assert.Equal("25", TextOf("hardCurrency"));
        }

        [Fact]
        public void HeroCollectionOpensFromTheHudAndACardOpensTheHeroCard()
        {
            StartGame();
            Assert.Equal("True", TextOf("heroCollectionHighlight"));
            Click("heroCollectionButton");
            Assert.Equal("hero_collection_panel", gramGUI.currentState.state);
            Assert.StartsWith("heroHighlight", TextOf("game.ui.context.heroesCollection_item.0"));
            Assert.StartsWith("heroDiscovered", TextOf("game.ui.context.heroesCollection_item.1"));

            Click("game.ui.context.heroesCollection_item.0");
            Assert.True(gramGUI.IsPanelOpen("hero_card"));
            Assert.False(gramGUI.IsPanelOpen("hero_collection_panel"));
            Assert.Equal("Knight", TextOf("heroName"));
            Assert.Equal("0", TextOf("heroStarLevel"));
        }

        [Fact]
        public void StarUpAndPromotionWhenAffordableAndRefusedWhenNot()
        {
            StartGame();
            OpenKnightCard();
            Assert.Equal("5/5", TextOf("heroStones"));
            Assert.Equal("True", TextOf("heroStarUpEnabled"));
            Click("promote");
            Assert.Equal("1", TextOf("heroStarLevel"));
            Assert.Equal("0/10", TextOf("heroStones"));
            Assert.Equal("False", TextOf("heroStarUpEnabled"));
            Click("promote");
            Assert.Equal("1", TextOf("heroStarLevel"));

            Click("weapon");
            Click("levelCap");
            Assert.True(gramGUI.IsPanelOpen("gear_explalation"));
            Assert.Equal("0", TextOf("heroPromotionLevel"));
            Click("close");

            Click("weapon");
            Click("levelCap");
            Assert.False(gramGUI.IsPanelOpen("gear_explalation"));
            Assert.Equal("1", TextOf("heroPromotionLevel"));
            Assert.Equal("1", TextOf("heroStarLevel"));
        }

        [Fact]
        public void MissingCraftingResourcesAreBoughtWithGemsElseTheGemShopOpens()
        {
            StartGame();
            Click("craftingButton");
            Assert.StartsWith("sword_2", TextOf("ui.game.crafting_list_items.0"));
            Click("ui.game.crafting_list_items.0");
            Assert.True(gramGUI.IsPanelOpen("crafting_buy_resources"));
            int cost = int.Parse(TextOf("buyResourcesCost"));
            Assert.InRange(cost, 1, 20);
            Click("buyResources");
            Assert.Equal(20 - cost, dataProvider.GetHardCurrency());
            Assert.Equal(10, dataProvider.GetResourceOfTypeAmount(GameObjectType.WOOD_PILE));
            Assert.Equal(5, dataProvider.GetResourceOfTypeAmount(GameObjectType.STONE));
            Assert.False(gramGUI.IsPanelOpen("crafting_buy_resources"));

            dataProvider.SpendGem((int)dataProvider.GetHardCurrency());
            craftingBuyResourcesController.craftingData = dataProvider.GetAllCraftingData().Find(c => c.id == "horn_1");
            new GUINodeSystem().AddPanelNode("crafting_buy_resources", true);
            Click("buyResources");
            Assert.True(gramGUI.IsPanelOpen("currency_shop_popup"));
            Assert.True(gramGUI.IsPanelOpen("crafting_buy_resources"));
            Assert.Equal("GemPack", TextOf("currencyShopType"));
            Assert.Equal(TextOf("buyResourcesCost"), TextOf("currencyShopMissing"));
            Assert.Equal(0, dataProvider.GetHardCurrency());
        }

        [Fact]
        public void LevelUpPopupAppearsOnLevelUp()
        {
            StartGame();
            Assert.False(gramGUI.IsPanelOpen("levelup_popup"));
            actionController.HandleAction(new ActionData { type = ActionType.EXPERIENCE, resultCount = 25 });
            TestScene.RunFrames(300);
            Assert.True(gramGUI.IsPanelOpen("levelup_popup"));
            Assert.Equal("Level 2", TextOf("levelUpLevel"));
            Assert.Equal("A new chest arrives", TextOf("levelUpText0"));
            Assert.Equal("2", TextOf("level"));
            Click("levelUpClose");
            Assert.False(gramGUI.IsPanelOpen("levelup_popup"));
        }

        [Fact]
        public void BackClosesTheTopPanel()
        {
            StartGame();
            OpenKnightCard();
            Click("weapon");
            Click("levelCap");
            Assert.True(gramGUI.IsPanelOpen("gear_explalation"));

            Click("back");
            Assert.False(gramGUI.IsPanelOpen("gear_explalation"));
            Assert.True(gramGUI.IsPanelOpen("hero_card"));
            Click("back");
            Assert.False(gramGUI.IsPanelOpen("hero_card"));
            Assert.Equal("game", gramGUI.currentState.state);
            Assert.True(gramGUI.IsPanelOpen("top_bar"));
        }
    }
}
