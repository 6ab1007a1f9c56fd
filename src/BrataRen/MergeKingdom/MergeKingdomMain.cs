/*
 * The game's start: a MonoBehaviour on the scene's first GameObject. It sets the framework up
 * (context, app identity, services), waits for the A/B test boot flow that picks the data folder,
 * then loads the data and the player's save, builds the world, the GUI, the controllers and the
 * Entitas systems, and runs the systems every frame. Settings: MK_GAME_BACKEND picks the game
 * backend ("Mock" by default, "Gamesparks"); MK_AB_SELECTOR=1 shows the A/B data selector screen.
 */
using System;
using System.Collections;
using BrataRen.Framework.Audio;
using BrataRen.Framework.Core.App;
using BrataRen.Framework.GGAnalytics.SDK;
using BrataRen.Framework.GUI;
using BrataRen.Framework.IsoMath;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.ABTest;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.SocialNetwork.Facebook;
using BrataRen.Framework.Services.UserService;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.UI;
using BrataRen.MergeKingdom.UI.Controller;
using BrataRen.Tools.ABTestSelector;
using UnityEngine;

namespace BrataRen.MergeKingdom
{
    /// <summary>
    /// Sets up the game's framework services as the scene opens, holds the game back until the A/B
    /// test boot flow signals completion, then wires the world, GUI, controllers and Entitas
    /// systems in one pass. Awake registers the services into ServiceLocator and hands this class's
    /// A/B callbacks to VelveTor. Start launches a coroutine that checks abTestBootFlowCompleted
    /// once a frame; OnABTestBootFlowCompleted sets that flag, and only then does BuildGame run.
    /// Update, OnApplicationPause and OnApplicationQuit share the systems and persistenceManager
    /// fields, which stay null until BuildGame fills them, so each null-checks them first.
    /// </summary>
    public class MergeKingdomMain : MonoBehaviour
    {
        /// <summary>
        /// Name of an environment variable; when it is unset or empty, the backend stored in the
        /// context is "Mock".
        /// </summary>
        public const string GAME_BACKEND_SETTING = "MK_GAME_BACKEND";
        /// <summary>
        /// The selector screen opens only when this variable is exactly "1"; any other value, or
        /// none, skips it.
        /// </summary>
        public const string AB_SELECTOR_SETTING = "MK_AB_SELECTOR";

        private readonly LogWriter logger = GGLogger.GetLogWriter("Global");

        /// <summary>
        /// Written by OnABTestBootFlowCompleted and polled by LoadGame; the game is not built while
        /// it is false.
        /// </summary>
        private bool abTestBootFlowCompleted;

        public DataProvider dataProvider;
        public PersistenceManager persistenceManager;
        public IsoTransform isoTransform;
        public GridController gridController;
        public WorldController worldController;
        public ObjectFactory objectFactory;
        public ActionController actionController;
        public HealController healController;
        public InputController inputController;
        public GramGUI gramGUI;
        public Entitas.Systems systems;

        void Awake()
        {
            // Keeps this object, and with it the per-frame Execute, alive across scene loads.
            DontDestroyOnLoad(gameObject);
            var backend = System.Environment.GetEnvironmentVariable(GAME_BACKEND_SETTING);
            BrataRen.Framework.Context.Context.GetInstance().SetData("ctx/gamebackend", "gameBackendAdapter", string.IsNullOrEmpty(backend) ? "Mock" : backend);
            // Each callback here is read back from VelveTor.Config a few lines below and handed on
            // to ABTestService.
            VelveTor.Init(new VelveTorConfig("merge-kingdom", OnABTestRegisterSuccess, OnABTestRegisterError, OnABTestExitTest, OnABTestBootFlowCompleted, OnDeleteDataFromDevice));

            var locator = ServiceLocator.Instance;
            // One PlayerPrefsDB instance serves as both IPersistencyService and IDataStore, and
            // BuildGame later fetches it again as IPersistencyService for PersistenceManager.
            var database = new PlayerPrefsDB();
            locator.RegisterService<IPersistencyService>(database);
            locator.RegisterService<IDataStore>(database);
            var userProvider = new UserProvider();
            userProvider.RegisterProvider(database);
            locator.RegisterService<IUserService>(userProvider);
            // The same provider is registered under two different IUserService interfaces;
            // MergeKingdomServices.GetUserService looks up this second one.
            locator.RegisterService<BrataRen.Framework.Services.User.IUserService>(userProvider);
            locator.StartServices();

            var gaConfig = new GAConfig
            {
                UserUniqueId = userProvider.GetUserID(),
                ApplicationId = VelveTor.AppID,
                ApplicationVersion = VelveTor.AppVersion,
                IDFA = userProvider.GetIDFA(),
                Device = SystemInfo.deviceUniqueIdentifier,
                OS = VelveTor.PlatformStr,
                Timezone = TimeZoneInfo.Local.Id,
                SDKVersion = BrataRen.Framework.Core.CoreConsts.SDK_VERSION
            };
            locator.RegisterService<IAnalyticsService>(new AnalyticsService(new GramAnalyticsAdapter(gaConfig), new AdjustAnalyticsAdapter()));
            var config = VelveTor.Config;
            locator.RegisterService<IABTestService>(new ABTestService(config.OnABTestRegisterSuccessCallback, config.OnABTestRegisterFailCallback, config.OnABTestExitTestCallback, config.OnABTestBootFlowCompletedCallback));
            var facebook = new FacebookAdapterService();
            locator.RegisterService<IFacebook>(facebook);
            locator.StartServices();
            // Initialize runs only after the Facebook service has been registered and the second
            // StartServices has run.
            facebook.Initialize();

            gameObject.AddComponent<RetentionBehaviour>();
            if (System.Environment.GetEnvironmentVariable(AB_SELECTOR_SETTING) == "1")
            {
                ABTestSelectorScreen.Create();
            }
            logger.Info("MergeKingdom started for user " + userProvider.GetUserID() + (userProvider.IsFirstInstall() ? " (first install)" : ""));
        }

        void Start()
        {
            StartCoroutine(LoadGame());
        }

        private IEnumerator LoadGame()
        {
            // Yields one frame per check; if the boot-flow callback never arrives, BuildGame never
            // runs, and Update keeps skipping because systems stays null.
            while (!abTestBootFlowCompleted)
            {
                yield return null;
            }
            BuildGame();
        }

        private void BuildGame()
        {
            var locator = ServiceLocator.Instance;
            var database = locator.GetService<IPersistencyService>();
            dataProvider = new DataProvider();
            // The data is initialised before DataProvider is registered, so services that fetch it
            // later get loaded data.
            dataProvider.Init();
            locator.RegisterService(dataProvider);
            
            isoTransform = new IsoTransform();
            locator.RegisterService(isoTransform);
            locator.RegisterService(new AudioService());
            gramGUI = new GameObject("GramGUI").AddComponent<GramGUI>();
            locator.RegisterService(gramGUI);
            var uiDataContext = new UIDataContext("ui");
            MergeKingdomGUILayout.Register(gramGUI, uiDataContext);
            GameTracker.Initialize();
            MultiplayerTracker.Initialize();
            LoadFunnelTracker.Initialize();

            // PersistenceManager takes the data provider and the database from Awake, and its
            // PlayerData feeds the world and mission loading below.
            persistenceManager = new PersistenceManager(dataProvider, database);
            gridController = new GridController();
            objectFactory = new ObjectFactory(gridController);
            locator.RegisterService(objectFactory);
            var gridRenderController = new GridRenderController(gridController);
            worldController = new WorldController(gridController);
            // The world is built from the saved player data before the grid is rendered and before
            // persistence is attached to the grid.
            worldController.BuildWorld(persistenceManager.PlayerData);
            gridRenderController.RenderGrid();
            var missionController = new MissionController();
            missionController.LoadMissions(persistenceManager.PlayerData.missions);
            persistenceManager.AttachWorld(gridController);
            GameTracker.WorldController = worldController;

            var cameraContainerController = new CameraContainerController();
            var contextUIController = new ContextUIController();
            // HealController is built before ActionController, and ActionController takes it as an
            // argument, so its actionController field is filled in afterwards.
            healController = new HealController(gridController, gridRenderController, worldController, missionController, persistenceManager);
            actionController = new ActionController(worldController, gridController, healController, missionController, new ContainerStateController(), persistenceManager, gridRenderController, new ObjectUITweenController(), cameraContainerController);
            healController.actionController = actionController;
            healController.vialOfKnowledgeController = new VialOfKnowledgeController();

            // Puts the GUI into its default state before the panel controllers below are created.
            gramGUI.ChangeState(GramGUI.DEFAULT_STATE);
            var shopPanelController = new ShopPanelController(actionController);
            var craftingBuyResourcesController = new CraftingBuyResourcesController(shopPanelController);
            var totalPowerIndicatorHUDController = new TotalPowerIndicatorHUDController(worldController);
            var craftingPanelController = new CraftingPanelController(craftingBuyResourcesController, shopPanelController, totalPowerIndicatorHUDController, actionController, worldController);
            new TeamSelectionPanelController(persistenceManager);
            new HeroCollectionHUDController(worldController);
            new HeroCollectionController(worldController, shopPanelController);
            new HeroCardPanelController(persistenceManager, actionController, worldController, craftingPanelController, totalPowerIndicatorHUDController);
            new LevelUpPopupController();
            new TopBarHUDController(totalPowerIndicatorHUDController).Initialize();
            new MissionDetailsPanelController(missionController, new MissionHUDController(missionController));

            var arenaController = new ArenaBuildingSelectionController(worldController, contextUIController);
            var heroQuestController = new HeroQuestContextController(worldController, contextUIController);
            var heroQuestPanelController = new HeroQuestPanelController(worldController, actionController, persistenceManager);
            var heroPedestalController = new HeroPedestalContextController(contextUIController) { shopPanelController = shopPanelController };
            var heroBoostController = new HeroBoostContextUIController(contextUIController, cameraContainerController);
            // Input is passed to the registered handlers; they are added in this order: arena,
            // hero quest, pedestal, boost, heal, action.
            inputController = new InputController(worldController);
            inputController.Register(arenaController);
            inputController.Register(heroQuestController);
            inputController.Register(heroPedestalController);
            inputController.Register(heroBoostController);
            inputController.Register(healController);
            inputController.Register(actionController);

            // Entitas Systems runs its children in the order they are added, so each frame the
            // controllers run first, then movement and timed actions, and input last.
            systems = new Entitas.Systems()
                .Add(actionController)
                .Add(healController)
                .Add(craftingPanelController)
                .Add(arenaController)
                .Add(heroQuestPanelController)
                .Add(heroQuestController)
                .Add(heroPedestalController)
                .Add(new MovementSystem())
                .Add(new TimedActionSystem(actionController))
                .Add(inputController);
            // Initialize runs once, before Update can call Execute, because systems is assigned
            // and initialised within this single BuildGame call.
            systems.Initialize();
            logger.Info("World ready: level " + dataProvider.GetPlayerLevelForUI() + ", " + dataProvider.GetSoftCurrency() + " coins, " + dataProvider.GetHardCurrency() + " gems");
        }

        void Update()
        {
            // Still null while the A/B boot flow is pending.
            if (systems != null)
            {
                systems.Execute();
            }
        }

        void OnApplicationPause(bool i_paused)
        {
            // Saves only when the app goes into pause, not when it resumes; the null check covers
            // a pause that comes before the game is built.
            if (i_paused && persistenceManager != null)
            {
                persistenceManager.SavePlayerData(true);
            }
        }

        void OnApplicationQuit()
        {
            // Saving happens before DestroyServices, while the registered persistence service is
            // still in the locator.
            if (persistenceManager != null)
            {
                persistenceManager.SavePlayerData(true);
            }
            ServiceLocator.Instance.DestroyServices();
        }

        private void OnABTestRegisterSuccess(ABTestInstanceData i_testInstanceData)
        {
            logger.Info("A/B test joined: " + i_testInstanceData.TestKey + " variant " + i_testInstanceData.VariantKey);
        }

        private void OnABTestRegisterError(int i_errorCode, string i_errorMessage)
        {
            logger.Info("A/B test not joined: " + i_errorCode + " " + i_errorMessage);
        }

        private void OnABTestExitTest(string i_testKey, string i_extraPayload = null)
        {
            logger.Info("A/B test left: " + i_testKey);
        }

        private void OnABTestBootFlowCompleted()
        {
            // The only place the flag is set, which releases LoadGame's wait on the next frame.
            abTestBootFlowCompleted = true;
        }

        private void OnDeleteDataFromDevice()
        {
            // Clears everything held by the registered IPersistencyService, which is the
            // PlayerPrefsDB from Awake.
            ServiceLocator.Instance.GetService<IPersistencyService>().DeleteAll();
        }
    }
}
