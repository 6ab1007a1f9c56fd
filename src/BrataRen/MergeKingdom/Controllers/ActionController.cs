#pragma warning disable 0168

namespace BrataRen.MergeKingdom.Controllers
{
    using System.Collections;
    using System.Collections.Generic;
    using BrataRen.Framework;
    using BrataRen.Framework.Audio;
    using BrataRen.Framework.DataBinding.UnityComponents;
    using BrataRen.Framework.GUI;
    using BrataRen.Framework.IsoMath;
    using BrataRen.Framework.Logger;
    using BrataRen.Framework.SceneAttach;
    using BrataRen.Framework.Services;
    using BrataRen.Framework.Services.Database;
    using BrataRen.Framework.Tutorial;
    using BrataRen.MergeKingdom.Controllers.Grid;
    using BrataRen.MergeKingdom.Data;
    using BrataRen.MergeKingdom.Helpers;
    using BrataRen.MergeKingdom.Rendering;
    using BrataRen.MergeKingdom.Tracker;
    using Entitas;
    using UnityEngine;
    using UI;
    using Cell = BrataRen.MergeKingdom.Controllers.Grid.Cell;

    /// <summary>
    /// Entitas calls Initialize as a system; as a TapHandler and DragHandler it gets input, where
    /// only TapUp and EndDrag do work and TapDown, StartDrag and Drag just return false.
    /// </summary>
    public class ActionController
        : Entitas.IInitializeSystem, TapHandler, DragHandler
    {
        /// <summary>
        /// Signature for OnPlayerLevelUp: GainExperience passes the level before and after one
        /// experience gain, and raises it only when the level went up.
        /// </summary>
        public delegate void PlayerLevelUp(int levelBefore, int levelAfter);

        /// <summary>
        /// Signature for OnPlayerLevelUpPopUpOpen, raised by WaitToShowLevelUpScreen with the level
        /// being shown, just before the level-up panel is added.
        /// </summary>
        public delegate void PlayerLevelUpPopUpOpen(int currentLevel);

        /// <summary>
        /// Static, so every subscriber hears level-ups from any ActionController instance; raised
        /// with ?.Invoke, so having no subscribers is fine.
        /// </summary>
        public static event PlayerLevelUp OnPlayerLevelUp;
		public static event PlayerLevelUpPopUpOpen OnPlayerLevelUpPopUpOpen;

        /// <summary>
        /// This service field and the ones down to configData stay null until Initialize resolves
        /// them from the ServiceLocator, so no action can run before Initialize.
        /// </summary>
        private DataProvider dataProvider;
        private ObjectFactory objectFactory;
        private IsoTransform isoTransform;
        private GramGUI gramGUI;
        private AudioService audioService;
        /// <summary>
        /// Loaded from the "game_config" data; its coinCollectToUITweenTime sets how long collected
        /// coins and hero stones take to fly to their target.
        /// </summary>
        private GameConfig configData;

        /// <summary>
        /// This controller and the ones below come from the constructor and are shared with the
        /// rest of the game, not owned by this class.
        /// </summary>
        private Controllers.Grid.GridController gridController;
        private WorldController worldController;
        private PersistenceManager persistenceManager;
        private HealController healController;
        private MissionController missionController;
        private ContainerStateController containerStateController;
        private GridRenderController gridRenderController;
        private ObjectUITweenController objectUITweenController;
        private CameraContainerController cameraContainerController;

        /// <summary>
        /// Each instance has its own GUINodeSystem; OpenUI and the level-up popup both add panels
        /// through it.
        /// </summary>
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();

        /// <summary>
        /// Static and set again on every Initialize; StartExperienceAnimationSequence keeps the
        /// "levelUp" flag in it.
        /// </summary>
        private static IPersistencyService database;

        public bool lockDiscovery;
        /// <summary>
        /// Read once at the start of each StartExperienceAnimationSequence into a local, so
        /// changing it later does not affect a level-up popup that is already scheduled.
        /// </summary>
        public bool lockLevelUpPanel;

        /// <summary>
        /// Only stores references; services are resolved later in Initialize, and no controller is
        /// called here.
        /// </summary>
        public ActionController(
            WorldController worldController,
            GridController gridController,
            HealController healController,
            MissionController missionController,
            ContainerStateController containerStateController,
            PersistenceManager persistenceManager,
            GridRenderController gridRenderController,
            ObjectUITweenController objectUITweenController,
            CameraContainerController cameraContainerController)
        {
            this.gridController = gridController;
            this.worldController = worldController;
            this.healController = healController;
            this.persistenceManager = persistenceManager;
            this.missionController = missionController;
            this.containerStateController = containerStateController;
            this.gridRenderController = gridRenderController;
            this.objectUITweenController = objectUITweenController;
            this.cameraContainerController = cameraContainerController;
        }

        /// <summary>
        /// Resolves all services, loads the game config, then refreshes the view of every entity
        /// that has an ObjectContainer so the container sprites match their stored counts from the
        /// first frame.
        /// </summary>
        public void Initialize()
        {
            this.dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            this.objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
            this.isoTransform = ServiceLocator.Instance.GetService<IsoTransform>();
            this.gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
            this.audioService = ServiceLocator.Instance.GetService<AudioService>();
            this.configData = dataProvider.GetData<GameConfig>("game_config");
            database = ServiceLocator.Instance.GetService<IPersistencyService>();
            // GetEntities returns the entities matching ObjectContainer at this moment; containers
            // created later get their view updated by the container actions themselves.
            foreach (GameEntity container in Contexts.sharedInstance.game.GetEntities(GameMatcher.ObjectContainer))
            {
                containerStateController.UpdateContainerView(container);
            }
        }

        /// <summary>
        /// Chooses the cell in order: the trigger's grid cell, else a random empty cell, which may
        /// be null. The position is the iso center of that cell, else the keep object's position,
        /// else the world origin, and the chosen cell is also handed back through the out
        /// parameter.
        /// </summary>
        private Vector3 GetSpawnPosition(GameEntity trigger, out Cell cell)
        {
            cell = trigger != null && trigger.hasGrid && trigger.grid.cell != null ? trigger.grid.cell : worldController.GetRandomEmptyCell();
            var keepObject = MergeKingdomUtils.GetKeepObject();
            var initPos = Vector3.zero;
            if (cell != null)
            {
                initPos = isoTransform.CartToIsoCenter(cell.row, cell.column);
            }
            else if (keepObject != null)
            {
                // Calls GetKeepObject a second time rather than using keepObject, so the position
                // comes from that second lookup.
                initPos = MergeKingdomUtils.GetKeepObject().GetPosition();
            }

            return initPos;
        }

        /// <summary>
        /// With a null cell and Vector3.zero this binds to the (ActionData, Cell, Vector3, trigger)
        /// overload, so the action runs with no cell, no trigger and the world origin as its
        /// position.
        /// </summary>
        public void HandleAudioAction(string actionId)
        {
            var actionData = dataProvider.GetAction(actionId);
            HandleAction(actionData, null, Vector3.zero);
        }

        /// <summary>
        /// Resolves the cell from the trigger or a random empty cell, and uses the trigger's
        /// position only when it has a view, else the world origin; then forwards to the
        /// string/Cell/Vector3 overload, which looks up the ActionData.
        /// </summary>
        public List<GameEntity> HandleAction(string actionId, GameEntity trigger = null, GameEntity home = null)
        {
            // trigger can be null
            var cell = trigger != null && trigger.hasGrid && trigger.grid.cell != null ? trigger.grid.cell : worldController.GetRandomEmptyCell();
            return HandleAction(actionId, cell, trigger != null && trigger.hasView ? trigger.GetPosition() : Vector3.zero, trigger, home);
        }

        /// <summary>
        /// Unlike the overload below, a trigger with no view falls back to the spawn cell's iso
        /// center (or the keep object's position) from GetSpawnPosition instead of the origin.
        /// </summary>
        public List<GameEntity> HandleAction(ActionData actionData, GameEntity trigger = null, GameEntity home = null)
        {
            Cell cell;
            var initPos = GetSpawnPosition(trigger, out cell);
            return HandleAction(actionData, cell, trigger != null && trigger.hasView ? trigger.GetPosition() : initPos, trigger, home);
        }

        /// <summary>
        /// Runs with no trigger or home but passes spawned on, which LOOK_AT_SPAWNED and
        /// PLAY_FOOTPRINT_REVEAL read; cell and position come from GetSpawnPosition with a null
        /// trigger.
        /// </summary>
        public List<GameEntity> HandleAction(ActionData actionData, List<GameEntity> spawned)
        {
            Cell cell;
            var initPos = GetSpawnPosition(null, out cell);
            return HandleAction(actionData, cell, initPos, null, null, spawned);
        }

        public List<GameEntity> HandleAction(ActionData actionData, Cell cell, Vector3 pos, GameEntity trigger = null)
        {
            return HandleAction(actionData, cell, pos, trigger, null);
        }

        /// <summary>
        /// The position is the trigger's position when it has a view, otherwise Vector3.zero; the
        /// given cell is used as is, even when null.
        /// </summary>
        public List<GameEntity> HandleAction(ActionData actionData, Cell cell, GameEntity trigger = null, GameEntity home = null)
        {
            return HandleAction(actionData, cell, trigger != null && trigger.hasView ? trigger.GetPosition() : Vector3.zero, trigger, home);
        }

        /// <summary>
        /// GridController.GetCell may return null here; each id then picks its own cell from the
        /// trigger or a random empty cell in the per-id overload.
        /// </summary>
        public List<GameEntity> HandleAction(string[] actionIds, int row, int column, Vector3 initPos, GameEntity trigger = null, GameEntity home = null)
        {
            return HandleAction(actionIds, gridController.GetCell(row, column), initPos, trigger, home);
        }

        /// <summary>
        /// Runs the ids one after another with the same cell, position, trigger and home and joins
        /// their results in order; a null array gives an empty list.
        /// </summary>
        public List<GameEntity> HandleAction(string[] actionIds, Cell cell, Vector3 initPos, GameEntity trigger = null, GameEntity home = null)
        {
            var entities = new List<GameEntity>();
            if (actionIds != null)
            {
                foreach (var id in actionIds)
                {
                    entities.AddRange(HandleAction(id, cell, initPos, trigger, home));
                }
            }

            return entities;
        }

        public List<GameEntity> HandleAction(string actionId, int row, int column, Vector3 initPos, GameEntity trigger = null, GameEntity home = null)
        {
            return HandleAction(actionId, gridController.GetCell(row, column), initPos, trigger, home);
        }

        /// <summary>
        /// Turns the id into ActionData through the data provider and fills a null cell from the
        /// trigger's cell or a random empty cell. If the lookup gives no ActionData, the core
        /// overload returns an empty list, which is how an action chain ends.
        /// </summary>
        public List<GameEntity> HandleAction(string actionId, Cell cell, Vector3 initPos, GameEntity trigger = null, GameEntity home = null, List<GameEntity> spawned = null, bool tweenToCellPos = false)
        {
            var actionData = dataProvider.GetAction(actionId);
            if (cell == null)
            {
                cell = trigger != null && trigger.hasGrid && trigger.grid.cell != null ? trigger.grid.cell : worldController.GetRandomEmptyCell();
            }
          
            return HandleAction(actionData, cell, initPos, trigger, home, spawned, tweenToCellPos);
        }

        public List<GameEntity> HandleAction(ActionData actionData, int row, int column, Vector3 initPos, GameEntity trigger = null, GameEntity home = null)
        {
            var cell = gridController.GetCell(row, column);
            return HandleAction(actionData, cell, initPos, trigger, home);
        }

        /// <summary>
        /// The core dispatcher: every other overload ends up here. It calls the handler for
        /// actionData.type and adds the entities it returns; a null actionData does nothing and
        /// gives an empty list.
        /// </summary>
        public List<GameEntity> HandleAction(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home = null, List<GameEntity> spawned = null, bool tweenToCellPos = false)
        {
            var entities = new List<GameEntity>();
            
            if (actionData != null)
            {
                switch (actionData.type)
                {
                    case ActionType.HEAL:
                        // Sent before Heal runs, so the tutorial hears "land_healed" even when
                        // Heal finds no dead cell to heal.
                        TutorialSystem.Notify("land_healed");
                        entities.AddRange(Heal(actionData, cell, trigger, home));
                        break;

                    case ActionType.SPAWN:
                        entities.AddRange(Spawn(actionData, cell, initPos, trigger, home, tweenToCellPos));
                        break;
                    case ActionType.SPAWN_DUPE:
                        entities.AddRange(SpawnDupe(actionData, cell, initPos, trigger, home, tweenToCellPos));
                        break;

                    // OpenUI plays no sound itself, so the action's clip is played here; this case
                    // adds no entities.
                    case ActionType.OPEN_UI:
                        OpenUI(actionData.openViewId);
                        this.audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
                        break;

                    // SPAWN_LOOT turns on tweenToCellPos, but the items are spawned through
                    // single-item SPAWN actions that SpawnLootItems creates, which run with the
                    // dispatcher's default of no tween.
                    case ActionType.SPAWN_LOOT:
                        entities.AddRange(SpawnLootItems(actionData, cell, initPos, trigger, home, true));
                        break;

                    case ActionType.SPAWN_BUBBLE_LOOT:
                        entities.AddRange(SpawnLootBubble(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.CONTAINER_SIZE:
                        entities.AddRange(HandleContainerChange(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.COLLECT_COIN:
                        // COLLECT_COIN, COLLECT_GEMS, UNLOCK_SHOP and UNLOCK_CRAFTING return void,
                        // so nothing they or their chains spawn reaches the caller's list.
                        CollectCoin(actionData, cell, trigger, initPos);
                        break;

                    case ActionType.PURCHASE_SHOP_ITEM:
                        // Shop purchases go through Spawn like SPAWN but never tween to the cell,
                        // whatever tweenToCellPos says.
                        entities.AddRange(Spawn(actionData, cell, initPos, trigger, home, false));
                        break;

                    case ActionType.WORKER_ACTION:
                        entities.AddRange(WorkerAction(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.WORKER_CAP_ACTION:
                        entities.AddRange(IncreaseWorkerCap(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.EXPERIENCE:
                        entities.AddRange(GainExperience(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.PLAY_FOOTPRINT_REVEAL:
                        entities.AddRange(PlayFootprintReveal(actionData, cell, initPos, trigger, home, spawned));
                        break;

                    case ActionType.UNLOCK_SHOP:
                        UnlockShopAction(actionData, cell, initPos, trigger, home, spawned);
                        break;

                    case ActionType.SPAWN_COIN_BAG:
                        entities.AddRange(SpawnCoinBag(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.COLLECT_PERC_COIN_NO_BAG:
                        entities.AddRange(CollectCoinPerc(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.COLLECT_GEMS:    
                        CollectGems(actionData, cell, initPos, trigger, home);
                        break;

                    case ActionType.SPAWN_PERC_COIN_BAG:
                        entities.AddRange(SpawnPercCoinBag(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.SPAWN_LOOT_POOL:
                        entities.AddRange(SpawnLootPool(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.INCREASE_FEATHER_QUANTITY:
                        entities.AddRange(IncreaseFeatherQuantity(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.COLLECT_HERO_TOKEN:
                        entities.AddRange(CollectHeroToken(actionData, cell, initPos, trigger, home));
                        break;
                    case ActionType.COLLECT_SC_NO_OVERFLOW:
                        entities.AddRange(CollectSCNoOverflow(actionData, cell, initPos, trigger));
                        break;

                    case ActionType.COLLECT_SC_OVERFLOW:
                        entities.AddRange(CollectSCOverflow(actionData, cell, initPos, trigger));
                        break;

                    case ActionType.CHANGE_GOLD_CHARGE:
                        entities.AddRange(ChangeGoldCharge(actionData, cell, initPos, trigger));
                        break;

                    case ActionType.BATTLE_TOKEN:
                        entities.AddRange(ChangeBattleTokens(actionData, cell, initPos, trigger));
                        break;
                    case ActionType.COLLECT_RESOURCE:
                        entities.AddRange(CollectResource(actionData, cell, initPos, trigger));
                        break;

                    case ActionType.UNLOCK_CRAFTING:
                        UnlockCraftingAction(actionData, cell, initPos, trigger, home, spawned);
                        break;

                    case ActionType.COLLECT_RANK_COIN:
                        entities.AddRange(CollectRankCoin(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.FILL_GEM_CHEST_30_DAY:
                        entities.AddRange(FillGemChest30Day(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.COLLECT_GEM_CHEST_30_DAY:
                        entities.AddRange(CollectGemChest30Day(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.ADD_SAGA_REWARDS:
                        entities.AddRange(AddRewardsInSagaCampaignChest(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.REMOVE_SAGA_REWARDS:
                        entities.AddRange(RemoveRewardsFromSagaCampaignChest(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.ADD_SAGA_STAMINA:
                        entities.AddRange(AddSagaStamina(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.ADD_AND_OVERFLOW_SAGA_STAMINA:
                        entities.AddRange(AddAndOverflowSagaStamina(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.REFILL_SAGA_STAMINA:
                        entities.AddRange(RefillSagaStamina(actionData, cell, initPos, trigger, home));
                        break;

                    case ActionType.LOOK_AT_SPAWNED:
                        // Needs a non-null spawned list; the callers that pass one are the spawned
                        // overloads and handlers chaining with their own result list.
                        LookAtSpawned(spawned);
                        break;

                    default:
                        // Any type without a case only plays its sound: there is no chain,
                        // tutorial event or save.
                        this.audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
                        break;
                }
            }

            return entities;
        }

        /// <summary>
        /// Each entity in turn overwrites LookAtPosition, so the camera ends up on the last entity
        /// in the list; an empty list leaves the camera as it was.
        /// </summary>
        private void LookAtSpawned(List<GameEntity> spawned)
        {
            spawned.ForEach((entity) =>
            {
                cameraContainerController.activeController.LookAtPosition = entity.GetPosition();
            });
        }

        /// <summary>
        /// Pays the gold reward of the player's current rank, shows it, removes any coin-bag
        /// component, then flies the trigger to the top-bar gold counter or, with no trigger,
        /// records the gold as a merge earning.
        /// </summary>
        private List<GameEntity> CollectRankCoin(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            var playerData = dataProvider.GetData<PlayerData>("playerData");
            var rankData = dataProvider.GetRankData(playerData.rankId);
            var goldReward = rankData.goldReward;
            // The floating "+gold" text goes at the trigger's position when there is a trigger,
            // while both particle effects use initPos.
            var position = trigger?.GetPosition() ?? initPos;
            
            objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", goldReward), position, 2f, Color.white);
            objectFactory.CreateParticleFX("floatingCoinCollect", initPos);

            // The CoinBag component is removed before the tween so the flying object no longer
            // counts as holding gold.
            if (trigger != null && trigger.hasCoinBag)
            {
                trigger.RemoveCoinBag();
            }

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }
                
            dataProvider.AddSoftCurrency(goldReward);
            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            
            // Tap earnings are recorded with the tapped object's type, id and level; without a
            // live game object the gold is recorded as "merge" with type NONE and id "unknown".
            if (trigger != null && trigger.hasGameObject)
            {
                var objectData = dataProvider.GetObject(trigger.gameObject.id);
                EconomyTracker.TrackEarn("gold", "tap", goldReward,
                    objectData.objectType.ToString(), objectData.id, objectData.level);
                var topBarSoftCurrencyPosition = MergeKingdomUtils.GetUIObjectWorldPosition("top_bar", "softCurrRectTransform");
                // The coroutine runs on the scene attachment, so it outlives this call; it keeps
                // the trigger out of saves, flies it to the top-bar gold position over
                // coinCollectToUITweenTime and then destroys it.
                SceneAttachment.AttachCoroutine(ExecuteTweenAndDestroy(actionData, trigger, topBarSoftCurrencyPosition, configData.coinCollectToUITweenTime));
            }
            else
            {
                EconomyTracker.TrackEarn("gold", "merge", 
                    goldReward, GameObjectType.NONE.ToString(), "unknown");
            }

            audioService.PlayEffect(actionData.audioClipId);
            TutorialSystem.Notify(actionData.tutorialEvent);

            // The chained action gets the still-empty result list as its spawned argument, and
            // what it spawns is appended afterwards.
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Adds the trigger object's resource count to the player's resource of the trigger's type,
        /// shows it in brown text, and flies the trigger to the wood counter in the top bar over
        /// 1.3 seconds on a Bezier path.
        /// </summary>
        private List<GameEntity> CollectResource(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger)
        {
            var spawnEntities = new List<GameEntity>();
                
            if (trigger != null)
            {
                objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", dataProvider.GetObjectResourceCount(trigger.gameObject.id)), trigger.GetPosition(), 2.5f, new Color(0.54509807f, 0.27058825f, 0.0627451f));
                dataProvider.AddResourceOfType(trigger.gameObject.type, dataProvider.GetObjectResourceCount(trigger.gameObject.id));
                // Setting excludeFromSave when destroyTrigger is set keeps the flying object out
                // of the SavePlayerData call below, since the actual destroy only happens when the
                // tween finishes.
                trigger.gameObject.excludeFromSave |= actionData.destroyTrigger;
            }

            objectUITweenController.MoveToUI(trigger, "top_bar", "woodCurrRectTransform", string.Empty, 10f, 0f, 1.3f, MovementType.Bezier, () =>
            {
                // Destroying inside the completion callback keeps the entity on screen during its
                // flight; a trigger without destroyTrigger is moved to the UI but not destroyed
                // here.
                if (actionData.destroyTrigger && trigger != null)
                {
                    this.objectFactory.DestroyGameEntity(trigger);
                }
            });

            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            audioService.PlayEffect(actionData.audioClipId);
            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, null, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Adds resultCount battle tokens, which may be negative, and clamps the total to between 0
        /// and gameConfig.maxTokens. For example with max 5: 4 + 3 = 7 becomes 5, and 1 - 3 = -2
        /// becomes 0.
        /// </summary>
        private List<GameEntity> ChangeBattleTokens(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger)
        {
            var spawnEntities = new List<GameEntity>();

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            var gameConfig = dataProvider.GetGameConfig();
            var playerData = dataProvider.GetData<PlayerData>("playerData");
            playerData.currentTokens += actionData.resultCount;
            if (playerData.currentTokens > gameConfig.maxTokens)
            {
                playerData.currentTokens = gameConfig.maxTokens;
                // The regen timer is reset to 0 only when the total had to be capped at the
                // maximum; going below zero leaves the timer alone.
                playerData.currentTokenRegenTime = 0;
            }
            else if (playerData.currentTokens < 0)
            {
                playerData.currentTokens = 0;
            }

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, null, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Needs a non-null trigger carrying a game object, since its id is used straight away. A
        /// resultCount of 0 or less counts as one stone. The stones go to the hero's pedestal while
        /// it is not full, otherwise to the hero; with no hero entity either, the method returns
        /// early and the trigger is left untouched.
        /// </summary>
        private List<GameEntity> CollectHeroToken(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();
            var position = Vector3.zero;
            var playerData = dataProvider.GetData<PlayerData>("playerData");
            var heroData = dataProvider.GetHeroDataForStone(trigger.gameObject.id);

            if (heroData != null)
            {
                var heroPedestalObject = dataProvider.GetObject(heroData.heroPedestalId);
                var pedestalEntity = worldController.GetEntityOfType(heroPedestalObject.objectType);

                // The pedestal only takes charges while HasReachedMax is false; once it is full,
                // later stones fall through to the hero branch.
                if (pedestalEntity != null && pedestalEntity.hasHeroPedestal && !pedestalEntity.heroPedestal.HasReachedMax())
                {
                    position = pedestalEntity.GetPosition();
                    pedestalEntity.heroPedestal.currentCharges += actionData.resultCount > 0 ? actionData.resultCount : 1;
                    GameTracker.TrackHeroStone(heroData.heroType, "pedestal_gain", pedestalEntity.heroPedestal.currentCharges, 0, 0);
                    // When this gain fills the pedestal, two nested delays
                    // (coinCollectToUITweenTime, then 1 second, so 1.8 s for a 0.8 s tween) wait
                    // for the stone to land before a built SPAWN action with destroyTrigger
                    // replaces the pedestal entity with heroCrackedPedestal at its cell.
                    if (pedestalEntity.heroPedestal.HasReachedMax())
                    {
                        MergeKingdomUtils.DelayedCall(configData.coinCollectToUITweenTime, () =>
                        {
                            MergeKingdomUtils.DelayedCall(1f, () =>
                            {
                                var crackedPedestalAction = new ActionData();
                                crackedPedestalAction.destroyTrigger = true;
                                crackedPedestalAction.resultCount = 1;
                                crackedPedestalAction.type = ActionType.SPAWN;
                                crackedPedestalAction.resultId = heroData.heroCrackedPedestal;
                                // Runs after this method has already returned, so the cracked
                                // pedestal is not part of the returned list, even though
                                // spawnEntities is passed along as spawned.
                                HandleAction(crackedPedestalAction, pedestalEntity.cell, pedestalEntity.GetPosition(), pedestalEntity,  home, spawnEntities);
                            }, false);
                        }, false);
                    }
                }
                else
                {
                    // The false argument is passed through to the lookup by hero type; if no hero
                    // entity is found, the stone is not consumed: no tween, effect or chain
                    // happens.
                    var heroEntity = worldController.GetEntityOfType(heroData.heroType, false);
                    if (heroEntity != null)
                    {
                        position = heroEntity.GetPosition();
                        playerData.AddHeroStone(trigger.gameObject.id, actionData.resultCount > 0 ? actionData.resultCount : 1);

                        UIDataContext.TryHighlightHeroStone(heroEntity);

                        // Looks up the cumulative entry whose stoneId matches this hero's
                        // heroStoneId; its amount is sent to tracking along with the hero's star
                        // level and the power worked out from the hero's calculation data.
                        var cumulativeHeroStone = playerData.cummulativeHeroStones.Find((c) => { return c.stoneId == heroData.heroStoneId;});
                        var heroCalcData = HeroHelpers.GetHeroCalculationData(heroEntity);
                        var heroPower = dataProvider.GetHeroPower(heroCalcData);
                        GameTracker.TrackHeroStone(heroData.heroType, "hero_gain", cumulativeHeroStone.amount, 
                            heroEntity.heroLevel.starLevel, heroPower);
                    }
                    else
                    {
                        return spawnEntities;
                    }
                }
            }

            // If no cumulative entry exists yet for this hero's stone id (for example when every
            // stone so far went to the pedestal), AddHeroStone is called with a count of 0.
            if (heroData != null && playerData.cummulativeHeroStones.Find((c) => { return c.stoneId == heroData.heroStoneId; }) == null)
            {
                playerData.AddHeroStone(trigger.gameObject.id, 0);
            }

            // The timed action is removed before the tween so the flying stone cannot fire its
            // timer action on the way.
            if (trigger.hasTimedAction)
            {
                trigger.RemoveTimedAction();
            }

            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            // Flies the stone to the pedestal or hero found above; if heroData was null, position
            // is still Vector3.zero and the stone flies to the world origin.
            SceneAttachment.AttachCoroutine(ExecuteTweenAndDestroy(actionData, trigger, position, configData.coinCollectToUITweenTime));
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            TutorialSystem.Notify(actionData.tutorialEvent);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// With a cell, healing happens only when some dead cell exists near it:
        /// healController.Heal runs resultCount times from that cell with the result object's
        /// landHealingPower, then the trigger is destroyed if asked and the sound plays. Without a
        /// cell, only the chain runs.
        /// </summary>
        private List<GameEntity> Heal(ActionData actionData, Cell cell, GameEntity trigger, GameEntity home)
        {
            if (cell != null)
            {
                // The particle effect and the chained action both use this iso center of the
                // target cell instead of initPos.
                var topLeftCartPos = isoTransform.CartToIsoCenter(cell.row, cell.column);
                var closest = worldController.GetClosestDeadCell(cell.row, cell.column);
                if (closest != null)
                {
                    var resultData = dataProvider.GetObject(actionData.resultId);
                    objectFactory.CreateParticleFX(actionData.resultFX, topLeftCartPos);

                    for (var i = 0; i < actionData.resultCount; i++)
                    {
                        healController.Heal(resultData, resultData.landHealingPower, cell);
                    }

                    if (actionData.destroyTrigger && trigger != null)
                    {
                        objectFactory.DestroyGameEntity(trigger);
                    }

                    if (!string.IsNullOrEmpty(actionData.tutorialEvent))
                    {
                        TutorialSystem.Notify(actionData.tutorialEvent);
                    }

                    audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
                }

                // The chain runs even when no dead cell was found, and its result becomes this
                // method's result.
                return HandleAction(actionData.chainedAction, cell, (Vector3)topLeftCartPos, trigger, home, null);
            }

            return HandleAction(actionData.chainedAction, trigger, home);
        }

        /// <summary>
        /// A positive resultCount stores objects in the container and a negative one releases
        /// |resultCount| of them onto the grid. Example with maxSize 5 and count 3: +4 gives 7,
        /// clamped to 5; -2 releases 2 objects and leaves 1.
        /// </summary>
        public List<GameEntity> HandleContainerChange(ActionData actionData, Cell cell, Vector3 initPos, GameEntity container, GameEntity home)
        {
            var entities = new List<GameEntity>();
            if (container.hasObjectContainer)
            {
                if (container.gameObject.type == GameObjectType.PHOENIX_TREE)
                {
                    GameTracker.TrackUI("tap_feather_tree", "game");
                }

                var resultData = dataProvider.GetObject(container.objectContainer.containedObjectId);
                if (resultData != null)
                {
                    audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

                    var staging = actionData.resultCount > 0;
                    var releasing = actionData.resultCount < 0;

                    // Storing needs the container not to be full; a full container takes nothing,
                    // but the sound above has already played.
                    if (staging && !container.objectContainer.IsFull())
                    {
                        var updatedCount = container.objectContainer.currObjectCount + actionData.resultCount;
                        container.objectContainer.currObjectCount = Mathf.Clamp(updatedCount, 0, container.objectContainer.maxSize);
                        containerStateController.UpdateContainerView(container);
                        TutorialSystem.Notify(actionData.tutorialEvent);
                        persistenceManager.SavePlayerData();
                    }
                    else if (releasing && 0 < container.objectContainer.currObjectCount)
                    {
                        // Releasing needs at least one empty cell anywhere on the grid; otherwise
                        // nothing leaves the container and "No space!" is shown at initPos.
                        var emptyGridCenters = gridController.GetAllEmptyCells();
                        if (0 < emptyGridCenters.Count)
                        {
                            var releaseAmount = Mathf.Abs(actionData.resultCount);
                            // Turns the container's timed action back on, so its timer runs again
                            // once the container is no longer holding its contents.
                            if (container.hasTimedAction)
                            {
                                container.timedAction.enabled = true;
                            }

                            container.objectContainer.currObjectCount -= releaseAmount;

                            // The count never drops below zero after the subtraction.
                            if (container.objectContainer.currObjectCount < 0)
                            {
                                container.objectContainer.currObjectCount = 0;
                            }

                            GameEntity lootBubbleEntity = null;
                            // With fewer empty cells than objects to release, every released
                            // object goes into one loot bubble at initPos that hops 1 to 3 units
                            // in a random direction; e.g. 2 empty cells and 3 to release gives a
                            // bubble holding 3 ids.
                            if (emptyGridCenters.Count < releaseAmount)
                            {
                                var lootBubbleData = dataProvider.GetObject("loot_bubble_0");
                                lootBubbleEntity = objectFactory.CreateLootBubbleEntity(lootBubbleData);
                                objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                                lootBubbleEntity.SetPosition(initPos);
                                lootBubbleEntity.MoveToPosition(initPos +
                                    (Vector3) UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(1f, 3f),
                                    1f, Easing.Functions.BackEaseOut);

                                for (var i = 0; i < releaseAmount; i++)
                                {
                                    lootBubbleEntity.lootContainer.loot.Add(resultData.id);
                                }
                            }
                            else
                            {
                                for (var i = 0; i < releaseAmount; i++)
                                {
                                    // The clicked cell is used only when destroyTrigger is set and
                                    // the cell is real, empty, alive and unlocked; otherwise the
                                    // nearest empty cell to it is searched, and with no cell at
                                    // all the object is not placed.
                                    var shouldPlaceAtClickedCell = cell != null && !cell.IsVoidCell() && cell.IsEmpty() && !cell.IsDead() && !cell.IsLocked;
                                    var gridPos = actionData.destroyTrigger && shouldPlaceAtClickedCell ? cell : cell != null ? worldController.GetClosestEmptyCell(cell.row, cell.column) : null;
                                    var entity = SpawnEntity(initPos, home, resultData, gridPos, lootBubbleEntity);

                                    // handle any on give effects
                                    if (gridPos != null && entity != null)
                                    {
                                        entity.grid.cell = gridPos;
                                        worldController.SetEntityPosition(entity, gridPos.row, gridPos.column);
                                        objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                                        var pos = isoTransform.CartToIsoCenter(gridPos.row, gridPos.column);
                                        // The new object's actionOnSpawn runs with the object as
                                        // both trigger and home, at its cell's iso center.
                                        HandleAction(resultData.actionOnSpawn, gridPos, pos, entity, entity);
                                    }

                                    if (entity != null)
                                    {
                                        entities.Add(entity);
                                    }
                                }
                            }

                            containerStateController.UpdateContainerView(container);
                            // The CREATE mission counts the full releaseAmount, whether the
                            // objects went onto the grid or into a bubble.
                            missionController.HandleMissionEvent(MissionType.CREATE,
                                releaseAmount, resultData.id, resultData.objectType, initPos);
                            if (!string.IsNullOrEmpty(actionData.tutorialEvent))
                            {
                                TutorialSystem.Notify(actionData.tutorialEvent);
                            }

                            persistenceManager.SavePlayerData();
                        }
                        else
                        {
                            objectFactory.ShowFloatingTextInWorld("No space!", initPos, 2f, Color.white);
                        }
                    }
                }
            }

            // The container is the trigger here, so destroyTrigger removes the container itself
            // once its contents have been handled.
            if (actionData.destroyTrigger && container != null)
            {
                objectFactory.DestroyGameEntity(container);
            }

            entities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, container, home));
            return entities;
        }

        /// <summary>
        /// Adds viewId as a panel node with the false flag; the level-up popup uses the same call
        /// with true.
        /// </summary>
        public void OpenUI(string viewId)
        {
            guiNodeSystem.AddPanelNode(viewId, false);
        }

        /// <summary>
        /// Marks the shop as available, refreshes the gold-affordability state and saves; whatever
        /// the chain returns is dropped.
        /// </summary>
        public void UnlockShopAction(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home, List<GameEntity> spawned)
        {
            TutorialSystem.Notify(actionData.tutorialEvent);
            UIDataContext.SetShopAvailable(true);
            UIDataContext.UpdateAvailableSoftCurrState();
            persistenceManager.SavePlayerData();

            audioService.PlayEffect(actionData.audioClipId);
            HandleAction(actionData.chainedAction, cell, initPos, trigger, home, null);
        }

        /// <summary>
        /// Turns crafting on only if the data provider says it is not already enabled; the tutorial
        /// event, save, sound and chain run either way.
        /// </summary>
        public void UnlockCraftingAction(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home, List<GameEntity> spawned)
        {
            var enabled = dataProvider.IsCraftingEnabled();
            if (!enabled)
            {
                UIDataContext.SetCraftingAvailable(true);
            }

            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();

            audioService.PlayEffect(actionData.audioClipId);
            HandleAction(actionData.chainedAction, cell, initPos, trigger, home, null);
        }

        /// <summary>
        /// Needs a trigger with a footprint and a non-null spawned list whose first entity also has
        /// one. Each occupied tile of the trigger's footprint is mapped to a grid cell; dead,
        /// non-void cells are healed and their occupants run actionOnHeal. Then the reveal
        /// animation starts and the trigger is destroyed if asked.
        /// </summary>
        private List<GameEntity> PlayFootprintReveal(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home, List<GameEntity> spawned)
        {
            var spawnedEntities = new List<GameEntity>();

            // validate trigger and spawned
            if (!trigger.hasFootprint || spawned.Count <= 0 || !spawned[0].hasFootprint)
            {
                return spawnedEntities;
            }

            // get data for footprint and loop through its background Tiles
            var fpData = trigger.footprint.data;

            for (var r = 0; r < fpData.Rows; r++)
            {
                for (var c = 0; c < fpData.Cols; c++)
                {
                    // Empty tiles in the footprint shape are skipped, so only the shape's occupied
                    // tiles are healed.
                    if (fpData.IsEmpty(r, c))
                        continue;

                    // find corresponding dead cell	and heal
                    var cellCol = MergeKingdomUtils.FootprintColToCartCoord(trigger.row, c, fpData);
                    // The footprint tile position is turned into grid coordinates relative to the
                    // trigger's row and col through the MergeKingdomUtils helpers.
                    var cellRow = MergeKingdomUtils.FootprintRowToCartCoord(trigger.col, r, fpData);

                    var deadCell = gridController.GetCell(cellCol, cellRow);
                    if (!(deadCell.IsDead() && !deadCell.IsVoidCell()))
                        continue;

                    var topLeftCartPos = isoTransform.CartToIsoCenter(deadCell.row, deadCell.column);
                    objectFactory.CreateParticleFX(actionData.resultFX, topLeftCartPos);

                    // Healed with float.MaxValue, the largest amount, in both the grid state and
                    // its rendered look.
                    gridRenderController.HealCell(deadCell, float.MaxValue);
                    gridRenderController.HealCellVisually(deadCell, float.MaxValue);

                    // An object standing on the healed cell runs its actionOnHeal, with itself as
                    // trigger and home, at its own position.
                    if (!deadCell.IsEmpty() && deadCell.GetOccupant().hasGameObject)
                    {
                        var occupantData = dataProvider.GetObject(deadCell.GetOccupant().gameObject.id);
                        HandleAction(occupantData.actionOnHeal, deadCell, deadCell.GetOccupant().GetPosition(),
                            deadCell.GetOccupant(), deadCell.GetOccupant());
                    }
                }
            }
            // play dead land animation
            SceneAttachment.AttachCoroutine(gridRenderController.DoRevealFootprintAnimation(trigger, true, true));
            
            // handle the trigger
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            // chain to next ActionData
            spawnedEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home));
            return spawnedEntities;
        }

        public bool TapDown(Vector2 touchPos, GameEntity tapped)
        {
            return false;
        }

        /// <summary>
        /// Sends the tutorial tap events, then, if the object can be tapped, runs its actionOnTap
        /// and after that the next action of its tap sequence. Returns true when a sequence step
        /// ran or actionOnTap is set, and false otherwise, including when no cell is found.
        /// </summary>
        public bool TapUp(Vector2 touchPos, GameEntity tapped)
        {
            if (tapped != null && tapped.hasGameObject)
            {
                if (tapped.hasFloating)
                {
                    NotifyTutorialTapFloatingObject();
                }

                // The grid tap event is sent only for objects on an unlocked, living cell; a
                // floating object may send both events.
                if (tapped.hasGrid && tapped.grid.cell != null && !tapped.grid.cell.IsLocked && !tapped.grid.cell.IsDead())
                {
                    NotifyTutorialTapGridObject(tapped.gameObject.id);
                }

                var tappedData = dataProvider.GetObject(tapped.gameObject.id);
                if (tappedData.canTap)
                {
                    // The int casts truncate toward zero, so a touch at cart (2.7, -0.3) reads
                    // cell (2, 0).
                    var cartPos = isoTransform.ScreenToCart(touchPos);
                    var cell = gridController.GetCell((int) cartPos.x, (int) cartPos.y);
                    // A missing, dead or void cell under the touch is replaced by the nearest
                    // empty cell; null means no room anywhere and leads to "No Space!".
                    if (cell == null || cell.IsDead() || cell.IsVoidCell())
                    {
                        cell = worldController.GetClosestEmptyCell((int) cartPos.x, (int) cartPos.y);
                    }

                    if (cell != null)
                    {
                        // A phoenix spirit is refused with "No dead land!" when there is no dead
                        // cell near the chosen cell, and the tap is not consumed.
                        if (tappedData.objectType.Equals(GameObjectType.PHOENIX_SPIRIT) &&
                            worldController.GetClosestDeadCell(cell.row, cell.column) == null)
                        {
                            objectFactory.ShowFloatingTextInWorld("No dead land!", tapped.GetPosition(), 2f, Color.white);
                            return false;
                        }

                        HandleAction(tappedData.actionOnTap, cell, tapped.GetPosition(), tapped);
                        // After actionOnTap, the tap sequence runs its action at index and moves
                        // index on. With 3 actions: the first tap runs actions[0]; the second runs
                        // actions[1] and, since index is now 2 (Length - 1), records the chest
                        // collect; the third runs actions[2]; later taps skip the sequence.
                        if (tapped.hasTapSequenceAction && tapped.tapSequenceAction.index < tapped.tapSequenceAction.actions.Length)
                        {
                            // pops
                            var actionId = tapped.tapSequenceAction.actions[tapped.tapSequenceAction.index];
                            tapped.tapSequenceAction.index++;
                            if (tapped.tapSequenceAction.index == tapped.tapSequenceAction.actions.Length - 1)
                            {
                                if (tappedData.objectType.Equals(GameObjectType.TIME_CHEST))
                                {
                                   GameTracker.TrackChest("timed_bundle", "collect", tappedData.id, "null");
                                }
                                else if (tappedData.objectType.Equals(GameObjectType.CHEST))
                                {
                                   GameTracker.TrackChest("premium", "collect", tappedData.id, "null");
                                }
                            }

                            HandleAction(actionId, cell, tapped.GetPosition(), tapped);
                            return true;
                        }

                        // Without a sequence step, the tap counts as handled only when the object
                        // has a tap action.
                        return !string.IsNullOrEmpty(tappedData.actionOnTap);
                    }

                    objectFactory.ShowFloatingTextInWorld("No Space!", tapped.GetPosition(), 2f, Color.white);
                }
            }

            return false;
        }

        public bool StartDrag(Vector2 touchPos, GameEntity dragged)
        {
            return false;
        }

        public bool Drag(Vector2 touchPos, GameEntity dragged)
        {
            return false;
        }

        /// <summary>
        /// Same cell choice as TapUp, then runs actionOnDragEnd on the drop cell with the dragged
        /// entity as trigger. It returns false even when the action ran.
        /// </summary>
        public bool EndDrag(Vector2 touchPos, GameEntity dragged)
        {
            if (dragged != null && dragged.hasGameObject)
            {
                var draggedData = dataProvider.GetObject(dragged.gameObject.id);
                if (draggedData.canDrag)
                {
                    var cartPos = isoTransform.ScreenToCart(touchPos);
                    var dropCell = gridController.GetCell((int) cartPos.x, (int) cartPos.y);
                    if (dropCell == null || dropCell.IsDead() || dropCell.IsVoidCell())
                    {
                        dropCell = worldController.GetClosestEmptyCell((int) cartPos.x, (int) cartPos.y);
                    }

                    if (dropCell != null)
                    {
                        HandleAction(draggedData.actionOnDragEnd, dropCell, dragged.GetPosition(), dragged);
                    }
                    else
                    {
                        objectFactory.ShowFloatingTextInWorld("No Space!", dragged.GetPosition(), 2f, Color.white);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the configured generic tap event and an id-specific "tap_" + id event, so a
        /// tutorial step can wait for either one.
        /// </summary>
        private void NotifyTutorialTapGridObject(string id)
        {
            var tutEvents = dataProvider.GetData<TutorialEvents>("tutorial_events");
            TutorialSystem.Notify(tutEvents.tapGridObject);
            TutorialSystem.Notify("tap_" + id);
        }

        private void NotifyTutorialTapFloatingObject()
        {
            var tutEvents = dataProvider.GetData<TutorialEvents>("tutorial_events");
            TutorialSystem.Notify(tutEvents.tapFloatingObject);
        }

        /// <summary>
        /// Refills currentPackValue by gemPackDailyValue only when the pack is empty, and always
        /// takes a day off dayLeft, never going below 0. For example, value 0, daily 50 and 30 days
        /// left become 50 and 29; a pack still at 50 stays at 50 but still loses a day.
        /// </summary>
        private List<GameEntity> FillGemChest30Day(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var entities = new List<GameEntity>();

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            if (trigger != null && trigger.hasGemChest30Day)
            {
                if (trigger.gemChest30Day.currentPackValue <= 0)
                {
                    trigger.gemChest30Day.currentPackValue += this.dataProvider.GetGameConfig().gemPackDailyValue;
                }

                trigger.gemChest30Day.dayLeft--;
                if (trigger.gemChest30Day.dayLeft < 0)
                {
                    trigger.gemChest30Day.dayLeft = 0;
                }
            }

            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            TutorialSystem.Notify(actionData.tutorialEvent);
            entities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, entities));
            return entities;
        }

        /// <summary>
        /// Runs only when the chest's pack holds something: sets the pack to 0, gives
        /// gemPackDailyValue gems from the config (not the stored pack value), shows pink "+gems"
        /// text and records the earning with the days left.
        /// </summary>
        private List<GameEntity> CollectGemChest30Day(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var entities = new List<GameEntity>();

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            if (trigger != null && trigger.hasGemChest30Day && trigger.gemChest30Day.currentPackValue > 0)
            {
                var config = this.dataProvider.GetGameConfig();
                trigger.gemChest30Day.currentPackValue = 0;

                if (actionData.destroyTrigger && trigger != null)
                {
                    objectFactory.DestroyGameEntity(trigger);
                }

                audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

                dataProvider.AddHardCurrency(config.gemPackDailyValue);
                objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", config.gemPackDailyValue), trigger != null ? trigger.GetPosition() : initPos, 2f, new Color(1f, 0.35f, 0.67f));

                objectFactory.CreateParticleFX("gemCollect", initPos);
                audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

                objectFactory.CreateParticleFX(actionData.resultFX, initPos);

                EconomyTracker.TrackEarn("gem",
                    "daily", config.gemPackDailyValue,
                    trigger.gameObject.type.ToString(), trigger.gameObject.id, trigger.gameObject.level, trigger.gemChest30Day.dayLeft);

                // currentPackValue was set to 0 above, so this is true exactly when dayLeft is 0,
                // meaning the last day's pack has been collected.
                var shouldDestroy = trigger.gemChest30Day.currentPackValue <= 0 &&
                                    trigger.gemChest30Day.dayLeft == 0;
                if (shouldDestroy && trigger != null)
                {
                    objectFactory.DestroyGameEntity(trigger);
                }
            }

            TutorialSystem.Notify(actionData.tutorialEvent);
            entities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, entities));
            return entities;
        }

        /// <summary>
        /// For a container trigger, a positive resultCount adds that much stored gold if not full,
        /// while a negative one pays out all stored gold. With max 50: 40 + 20 gives 60, clamped to
        /// 50; 30 stored with -1 pays 30 and leaves 0.
        /// </summary>
        private List<GameEntity> ChangeGoldCharge(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger)
        {
            var spawnEntities = new List<GameEntity>();
                
            if (trigger != null && trigger.hasObjectContainer)
            {
                var objectData = dataProvider.GetObject(trigger.gameObject.id);
                var count = trigger.objectContainer.currObjectCount;
                // Inside this branch trigger is non-null, so the text always goes at the trigger's
                // position.
                var position = trigger == null ? initPos : trigger.GetPosition();
                if (actionData.resultCount > 0 && !trigger.objectContainer.IsFull())
                {
                    count += actionData.resultCount;
                }
                else if (actionData.resultCount < 0 && trigger.objectContainer.currObjectCount > 0)
                {
                    count = 0;

                    // currObjectCount still holds the old amount here because the new count is
                    // written back only after the clamp below, so the payout, tracking and text
                    // all use the amount held before.
                    dataProvider.AddSoftCurrency(trigger.objectContainer.currObjectCount);
                    position = trigger == null ? initPos : trigger.GetPosition();
                    EconomyTracker.TrackEarn("gold",
                        "tap", trigger.objectContainer.currObjectCount,
                        objectData.objectType.ToString(), objectData.id, objectData.level);
                    objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", trigger.objectContainer.currObjectCount), position, 2.5f, new Color(1f, 0.79f, 0f));
                    objectFactory.CreateParticleFX("floatingCoinCollect", initPos);

                    // Payout turns the container's timed action back on.
                    if (trigger.hasTimedAction)
                    {
                        trigger.timedAction.enabled = true;
                    }
                }

                count = Mathf.Clamp(count, 0, trigger.objectContainer.maxSize);
                trigger.objectContainer.currObjectCount = count;
                containerStateController.UpdateContainerView(trigger);
            }

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            // handle sound alert
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
                
            // handle any tutorial event
            TutorialSystem.Notify(actionData.tutorialEvent);

            // save data
            persistenceManager.SavePlayerData();

            // chain to next ActionData
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, null, spawnEntities));
            return spawnEntities;
        }

        #region Currency
        // SC -- soft currency
        private List<GameEntity> CollectSCNoOverflow(ActionData actionData, Cell cell, Vector3 initPos,
            GameEntity trigger)
        {
            var spawnEntities = new List<GameEntity>();

            var position = trigger == null ? initPos : trigger.GetPosition();
            objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", actionData.resultCount), position, 2f, new Color(1f, 0.79f, 0f));
            objectFactory.CreateParticleFX("floatingCoinCollect", initPos);

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            dataProvider.AddSoftCurrency(actionData.resultCount);
            TutorialSystem.Notify(actionData.tutorialEvent);

            // save data
            persistenceManager.SavePlayerData();

            // chain to next ActionData
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, null, spawnEntities));
            return spawnEntities;
        }

        private List<GameEntity> CollectSCOverflow(ActionData actionData, Cell cell, Vector3 initPos,
            GameEntity trigger)
        {
            var spawnEntities = new List<GameEntity>();

            var position = trigger == null ? initPos : trigger.GetPosition();
            objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", actionData.resultCount), position, 2f, new Color(1f, 0.79f, 0f));

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            objectFactory.CreateParticleFX("floatingCoinCollect", initPos);
            // This gold gain and the save below pass true, the only difference in effect from
            // CollectSCNoOverflow.
            dataProvider.AddSoftCurrency(actionData.resultCount, true);
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            TutorialSystem.Notify(actionData.tutorialEvent);

            // save data
            persistenceManager.SavePlayerData(true);

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, null, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Gives resultCount gems, records them as a tap earning from the trigger or a merge
        /// earning without one, and shows pink text. The method returns nothing, so the chain's
        /// spawns are not passed back to the dispatcher.
        /// </summary>
        private void CollectGems(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            if (trigger != null)
            {
                EconomyTracker.TrackEarn("gem",
                    "tap", actionData.resultCount,
                    trigger.gameObject.type.ToString(), trigger.gameObject.id, trigger.gameObject.level);
            }
            else
            {
                EconomyTracker.TrackEarn("gem",
                    "merge", actionData.resultCount,
                    GameObjectType.NONE.ToString(), "unknown");
            }

            objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", actionData.resultCount), trigger == null ? initPos : trigger.GetPosition(), 2f, new Color(1f, 0.35f, 0.67f));

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            dataProvider.AddHardCurrency(actionData.resultCount);
            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            TutorialSystem.Notify(actionData.tutorialEvent);

            // chain to next ActionData
            HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities);
        }

        /// <summary>
        /// The amount comes from the trigger's coin bag when it has one, else from resultCount. A
        /// trigger flies to the gold counter and is destroyed when the tween ends, whatever
        /// destroyTrigger says; with no trigger the gold is recorded as a merge earning.
        /// </summary>
        private void CollectCoin(ActionData actionData, Cell cell, GameEntity trigger, Vector3 pos)
        {
            var startGold = dataProvider.GetSoftCurrency();
            var coinAmount = trigger != null && trigger.hasCoinBag ? trigger.coinBag.heldAmount : actionData.resultCount;
            objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", coinAmount), trigger == null ? pos : trigger.GetPosition(), 2f, new Color(1f, 0.79f, 0f));

            // The bag is removed after its amount has been read into coinAmount above.
            if (trigger != null && trigger.hasCoinBag)
            {
                trigger.RemoveCoinBag();
            }

            dataProvider.AddSoftCurrency(coinAmount);

            objectFactory.CreateParticleFX(actionData.resultFX, pos);

            if (trigger != null)
            {
                var objectData = dataProvider.GetObject(trigger.gameObject.id);
                EconomyTracker.TrackEarn("gold",
                    "tap", coinAmount,
                    objectData.objectType.ToString(), objectData.id, objectData.level);

                // Keeps the coin out of saves during its 1.3 second flight, since the destroy only
                // happens in the callback.
                trigger.gameObject.excludeFromSave = true;
                objectUITweenController.MoveToUI(trigger, "top_bar", "softCurrRectTransform", string.Empty, 10f, 0f, 1.3f, MovementType.Bezier, () =>
                {
                    objectFactory.DestroyGameEntity(trigger);
                });
            }
            else
            {
                EconomyTracker.TrackEarn("gold",
                    "merge",
                    coinAmount, GameObjectType.NONE.ToString(), "unknown");
            }

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            // The chain runs before the collectCoin tutorial event is sent, and its result is
            // dropped.
            HandleAction(actionData.chainedAction, cell, pos, trigger, null);

            var tutData = dataProvider.GetData<TutorialEvents>("tutorial_events");
            TutorialSystem.Notify(tutData.collectCoin);
        }
        #endregion

        /// <summary>
        /// Coroutine: keeps the entity out of saves, locks its cell, retains it, moves it to
        /// moveToPos on the "AboveUI" sorting layer, waits the tween duration, then puts the layer
        /// back, releases the entity, unlocks the cell and destroys it. A null trigger only yields
        /// one frame.
        /// </summary>
        private IEnumerator ExecuteTweenAndDestroy(ActionData actionData, GameEntity trigger, Vector3 moveToPos, float duration)
        {
            if (trigger != null)
            {
                // paid: the save leaves it out while it flies
                trigger.gameObject.excludeFromSave = true;

                // lock the cell and retain the entity
                if (trigger.hasGrid && trigger.grid.cell != null)
                {
                    // While locked, the spawn code skips this cell as a placement target, since
                    // its placement checks require !IsLocked.
                    trigger.grid.cell.IsLocked = true;
                }

                // Retaining with this controller as owner keeps Entitas from reusing the entity
                // during the flight; a second retain by the same owner throws, and that exception
                // is only logged so the tween still goes ahead.
                try {
                    trigger.Retain(this);
                }
                catch (EntityIsAlreadyRetainedByOwnerException e) {
                    System.Console.WriteLine(e.Message);
                }

                // set its sort then tween to position then wait until at position
                MergeKingdomUtils.SetEntitySpriteSortingLayer(trigger, "AboveUI");
                // Starts the move only; the WaitForSeconds below, of the same duration, waits for
                // it to finish.
                trigger.MoveToPosition(moveToPos, duration, Easing.Functions.CircularEaseOut);
                objectFactory.CreateParticleFX(actionData.resultFX, trigger.GetPosition());

                // The shop item states and gold affordability are refreshed when the flight
                // starts, not when it ends.
                UIDataContext.UpdateItemStatesForSelectedTab();
                UIDataContext.UpdateAvailableSoftCurrState();
                yield return new WaitForSeconds(duration);

                // set the sort order back to normal then release
                if (trigger != null)
                {
                    MergeKingdomUtils.SetEntitySpriteSortingLayer(trigger, "ObjectLayer");
                }

                try {
                    // Balances the Retain above; if this owner holds no retain the exception is
                    // logged and the cleanup goes on.
                    trigger.Release(this);
                }
                catch (EntityIsNotRetainedByOwnerException e) {
                    System.Console.WriteLine(e.Message);
                }

                // unlock the cell
                if (trigger != null && trigger.hasGrid && trigger.grid.cell != null)
                {
                    trigger.grid.cell.IsLocked = false;
                }

                // The arrival effect is created only while the entity still has a view to take its
                // position from.
                if (trigger.hasView)
                {
                    objectFactory.CreateParticleFX(actionData.resultFX, trigger.GetPosition());
                }

                objectFactory.DestroyGameEntity(trigger);
            }
            else
            {
                yield return null;
            }
        }

        #region Saga
        /// <summary>
        /// Adds resultCount saga stamina with the overflow flag false; AddAndOverflowSagaStamina is
        /// the same call with true.
        /// </summary>
        private List<GameEntity> AddSagaStamina(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            dataProvider.GainSagaStamina(actionData.resultCount, false);
            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            TutorialSystem.Notify(actionData.tutorialEvent);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        private List<GameEntity> AddAndOverflowSagaStamina(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            dataProvider.GainSagaStamina(actionData.resultCount, true);
            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            TutorialSystem.Notify(actionData.tutorialEvent);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        private List<GameEntity> RefillSagaStamina(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            var playerData = dataProvider.GetPlayerData();
            // A refill is a gain of the full staminaCap with the non-overflow flag.
            dataProvider.GainSagaStamina(playerData.playerSagaCampaignData.staminaCap, false);
            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            TutorialSystem.Notify(actionData.tutorialEvent);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Puts this action's resultsId items into the saga chest, first spawning the chest when
        /// the scene has none, then swaps the chest's prefab to match. With no chest and no empty
        /// cell it shows "No space!" and returns; by then the trigger has already been destroyed.
        /// </summary>
        private List<GameEntity> AddRewardsInSagaCampaignChest(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            // remove this used entity
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            // special case : check for saga chest in game scene and create one if it does not exist
            var sagaChestEntities = Contexts.sharedInstance.game.GetEntities(GameMatcher.SagaCampaignChest);
            GameEntity sagaChest = null;
            if (sagaChestEntities == null || sagaChestEntities.Length == 0)
            {
                // a new saga chest needs spawnable space
                if (0 >= gridController.GetAllEmptyCells().Count)
                {
                    objectFactory.ShowFloatingTextInWorld("No space!", initPos, 2f, Color.white);
                    return spawnEntities;
                }

                var sagaChestAction = new ActionData();
                sagaChestAction.type = ActionType.SPAWN;
                sagaChestAction.resultId = "chest_saga_campaign";
                sagaChestAction.resultCount = 1;

                // Spawns a one-off SPAWN action for "chest_saga_campaign" at this cell with no
                // trigger, and takes the first spawned entity as the chest.
                var sagaChestSpawned = HandleAction(sagaChestAction, cell, initPos);
                sagaChest = sagaChestSpawned[0];
            }
            else
            {
                sagaChest = sagaChestEntities[0];
            }

            // add the new data'
            if (actionData.resultsId != null && actionData.resultsId.Count > 0)
            {
                // New items go on the end of the loot list, and RemoveRewardsFromSagaCampaignChest
                // takes them from that end.
                sagaChest.lootContainer.loot.AddRange(actionData.resultsId);
            }

            // 2. replace new prefab and update references
            UpdateSagaChestPrefab(sagaChest, dataProvider, objectFactory);

            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            TutorialSystem.Notify(actionData.tutorialEvent);

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Takes one reward off the saga chest: the last item in its loot list is spawned when
        /// there is room, e.g. loot [a, b, c] spawns c and leaves [a, b]. The free-cell check runs
        /// before the trigger is destroyed, so a full board leaves the trigger in place.
        /// </summary>
        private List<GameEntity> RemoveRewardsFromSagaCampaignChest(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            // check if there is spawnable space
            var available = gridController.GetAllEmptyCells();
            if (0 >= available.Count)
            {
                objectFactory.ShowFloatingTextInWorld("No space!", initPos, 2f, Color.white);
                return spawnEntities;
            };

            // remove this used entity
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            // get chest if it does not exists create new one
            var sagaChestEntities = Contexts.sharedInstance.game.GetEntities(GameMatcher.SagaCampaignChest);
            // Without a saga chest in the scene nothing is spawned or changed, and only the chain
            // runs.
            if (sagaChestEntities != null && sagaChestEntities.Length > 0)
            {
                GameEntity sagaChest = null;
                if (sagaChestEntities == null || sagaChestEntities.Length == 0)
                {
                    var sagaChestAction = new ActionData();
                    sagaChestAction.type = ActionType.SPAWN;
                    sagaChestAction.resultId = "chest_saga_campaign";
                    sagaChestAction.resultCount = 1;

                    var sagaChestSpawned = HandleAction(sagaChestAction, cell, initPos);
                    sagaChest = sagaChestSpawned[0];
                }
                else
                {
                    sagaChest = sagaChestEntities[0];
                }

                // Handling for contents of saga chest
                if (sagaChest.lootContainer.loot.Count > 0)
                {
                    // Only spawn if it does not overflow the land
                    if (worldController.GetRandomEmptyCell() != null)
                    {
                        // get the last one in the chest and remove it from the loot
                        int lastItem = sagaChest.lootContainer.loot.Count - 1;
                        string gameObjectId = sagaChest.lootContainer.loot[lastItem];
                        sagaChest.lootContainer.loot.RemoveAt(lastItem);

                        // handle spawning of the reward
                        ActionData spawnAction = new ActionData { type = ActionType.SPAWN, resultCount = 1, resultId = gameObjectId };
                        spawnEntities.AddRange(HandleAction(spawnAction, cell, initPos, trigger, home, spawnEntities));
                    }

                    // change the prefab
                    UpdateSagaChestPrefab(sagaChest, dataProvider, objectFactory);

                    // show visual & do tutorial event
                    objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                    audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

                    // When the last reward has been taken, the tutorial is told and the camera
                    // glides back to the config's default position and zoom over 0.5 seconds.
                    if (0 >= sagaChest.lootContainer.loot.Count)
                    {
                        TutorialSystem.Notify("chest_saga_campaign_empty");

                        // move the camera back to starting cam pos & zoom
                        var config = this.dataProvider.GetGameConfig();
                        this.cameraContainerController.activeController.LerpCameraToPosition(new Vector2(config.defaultXCameraPosition, config.defaultYCameraPosition));
                        this.cameraContainerController.activeController.LerpZoom(config.defaultCameraZoom, 0.5f);
                    }
                }
            }

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Static, so other code can call it; missing services are taken from the ServiceLocator.
        /// Does nothing for a null chest or for chest data without container states; otherwise it
        /// reloads the chest's prefab into the grid object layer and puts the entity back where it
        /// was.
        /// </summary>
        public static void UpdateSagaChestPrefab(GameEntity chestEntity, DataProvider dataProvider = null, ObjectFactory objectFactory = null)
        {
            if (chestEntity == null)
            {
                return;
            }

            if (dataProvider == null)
            {
                dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            }

            if (objectFactory == null)
            {
                objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
            }

            var chestData = dataProvider.GetObject(chestEntity.gameObject.id);
            if (0 >= chestData.containerStates.Count)
            {
                return;
            }

            // use the first one if theres something inside (empty = false )
            var caseIndex = chestEntity.lootContainer.loot.Count > 0 ? 0 : 1;
            var replacementPrefab = chestData.containerStates[caseIndex].p;

            // create new entity replacement
            var existingPos = chestEntity.GetPosition();

            // isDirtyObject is set before the prefab is unloaded and loaded again.
            chestEntity.isDirtyObject = true;
            objectFactory.UnloadPrefab(chestEntity);
            objectFactory.LoadPrefab(chestEntity, replacementPrefab, objectFactory.gridObjectLayerRoot);
            chestEntity.SetPosition(existingPos);
        }
        #endregion

        /// <summary>
        /// Destroys the trigger first if asked, then places resultCount copies of resultId or, when
        /// the board is short of room, packs them into one loot bubble. Afterwards it reports the
        /// CREATE mission for the full count, saves and chains.
        /// </summary>
        private List<GameEntity> Spawn(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home, bool tweenToPosition = false)
        {
            var spawnEntities = new List<GameEntity>();
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            var resultData = dataProvider.GetObject(actionData.resultId);
            var cells = gridController.GetAllEmptyCells();
            GameEntity mergeLootBubble = null;
            // The bubble is used only for ONGROUND objects and only when empty cells are fewer
            // than resultCount; e.g. 3 copies and 2 empty cells gives one bubble with 3 ids. Other
            // spawn types take the placement loop even on a full board.
            if (resultData != null && resultData.spawnType == SpawnType.ONGROUND && cells.Count < actionData.resultCount)
            {
                var lootBubbleData = dataProvider.GetObject("loot_bubble_0");
                mergeLootBubble = objectFactory.CreateLootBubbleEntity(lootBubbleData);
                objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                mergeLootBubble.SetPosition(initPos);
                mergeLootBubble.MoveToPosition(initPos +
                    (Vector3)UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(1f, 3f),
                    1f, Easing.Functions.BackEaseOut);

                for (var i = 0; i < actionData.resultCount; i++)
                {
                    mergeLootBubble.lootContainer.loot.Add(actionData.resultId);
                }
            }
            else
            {
                for (var i = 0; i < actionData.resultCount; i++)
                {
                    // The placement target is chosen again for each copy, so after the first copy
                    // takes the clicked cell the later copies go to the nearest empty cells.
                    var shouldPlaceAtClickedCell = cell != null && !cell.IsVoidCell() && cell.GetOccupant() == null && !cell.IsDead() && !cell.IsLocked;
                    // The clicked cell is used only when destroyTrigger is set; otherwise the
                    // nearest empty cell to it is searched, and a null cell means nothing is
                    // placed on the grid.
                    var gridPos = actionData.destroyTrigger && shouldPlaceAtClickedCell ? cell : cell != null ? worldController.GetClosestEmptyCell(cell.row, cell.column) : null;
                    var entity = SpawnEntity(initPos, home, resultData, gridPos, mergeLootBubble);

                    // handle any on give effects
                    if (gridPos != null && entity != null && entity.gameObject.id == actionData.resultId)
                    {
                        if (entity.hasGrid)
                        {
                            entity.grid.cell = gridPos;
                            // The entity starts at initPos and is then moved to its cell, so with
                            // tweenToPosition it visibly slides from the source along a quadratic
                            // ease.
                            entity.SetPosition(initPos);
                            if (tweenToPosition)
                            {
                                worldController.SetEntityPosition(entity, gridPos.row, gridPos.column, null,
                                    tweenToPosition, Easing.Functions.QuadraticEaseInOut);
                            }
                            else
                            {
                                worldController.SetEntityPosition(entity, gridPos.row, gridPos.column);
                            }
                        }

                        objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                        var pos = isoTransform.CartToIsoCenter(gridPos.row, gridPos.column);
                        // actionOnSpawn runs with the new entity as both trigger and home; what it
                        // spawns is not added to the result.
                        HandleAction(resultData.actionOnSpawn, gridPos, pos, entity, entity);
                        audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

                        if (entity != null)
                        {
                            spawnEntities.Add(entity);
                        }
                    }
                }
            }

            if (resultData != null)
            {
                // The mission counts resultCount even if fewer entities were placed or they went
                // into a bubble.
                missionController.HandleMissionEvent(MissionType.CREATE,
                    actionData.resultCount, resultData.id, resultData.objectType, initPos);
            }

            if (!string.IsNullOrEmpty(actionData.tutorialEvent))
            {
                TutorialSystem.Notify(actionData.tutorialEvent);
            }

            persistenceManager.SavePlayerData();

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Peasants are created as harvester entities tied to home and need no cell; other objects
        /// get a grid entity only when spawnCell is non-null, and if a bubble is given their id is
        /// added to it. Returns null when nothing was created.
        /// </summary>
        private GameEntity SpawnEntity(Vector3 initPos, GameEntity home, ObjectDataVO objectData, Cell spawnCell, GameEntity lootBubble = null)
        {
            GameEntity entity = null;
            if (objectData.objectType == GameObjectType.PEASANT)
            {
                entity = objectFactory.CreateHarvesterEntity(objectData, null, home);
            }
            else
            {
                if (spawnCell != null)
                {
                    entity = objectFactory.CreateGridEntity(objectData, null, true, spawnCell);
                }

                if (lootBubble != null)
                {
                    lootBubble.lootContainer.loot.Add(objectData.id);
                }
            }

            if (entity != null)
            {
                // A spawned hero with gear triggers a server save of player data so the gear is
                // kept.
                if (entity.hasHeroLevel && entity.hasGearHolder)
                {
                    // persist gear on spawm
                    persistenceManager.SaveServerPlayerData();
                }

                // Every created entity starts at initPos, is marked healed and sends a "spawned_"
                // + id tutorial event; callers then move it to its cell.
                entity.SetPosition(initPos);
                entity.isEntityIsHealed = true;
                TutorialSystem.Notify("spawned_" + objectData.id);
            }

            return entity;
        }

        /// <summary>
        /// Empties the tapped bubble onto the grid when there is free space near the cell; items
        /// are removed from the bubble only once placed on a cell, so an item that cannot be placed
        /// stays inside. The bubble is destroyed only when its loot list becomes empty.
        /// </summary>
        private List<GameEntity> SpawnLootBubble(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();
            if (trigger == null || !trigger.hasLootContainer)
            {
                return spawnEntities;
            }

            if (!worldController.IsThereFreeSpaceNearCell(cell))
            {
                objectFactory.ShowFloatingTextInWorld("No Space!", initPos, 2f, Color.white);
                return spawnEntities;
            }

            var loot = trigger.lootContainer.loot;
            var count = loot.Count;
            // Walks the list from the end so RemoveAt(count) never shifts an item not yet visited;
            // e.g. [a, b, c] tries c, then b, then a.
            while (count-- > 0)
            {
                var id = loot[count];
                // The clicked cell is checked again for each item, so only the first placed item
                // can take it when destroyTrigger is set.
                var shouldPlaceAtClickedCell = cell != null && !cell.IsVoidCell() && cell.IsEmpty() && !cell.IsDead() && !cell.IsLocked;
                var gridPos = actionData.destroyTrigger && shouldPlaceAtClickedCell ? cell : cell != null ? worldController.GetClosestEmptyCell(cell.row, cell.column) : null;
                var resultData = dataProvider.GetObject(id);
                var entity = SpawnEntity(initPos, home, resultData, gridPos);

                // handle any on give effects
                if (gridPos != null && entity != null)
                {
                    entity.grid.cell = gridPos;
                    worldController.SetEntityPosition(entity, gridPos.row, gridPos.column);
                    objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                    var pos = isoTransform.CartToIsoCenter(gridPos.row, gridPos.column);
                    HandleAction(resultData.actionOnSpawn, gridPos, pos, entity, entity);

                    loot.RemoveAt(count);
                    audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
                }

                if (entity != null)
                {
                    spawnEntities.Add(entity);
                }
            }

            if (loot.Count <= 0)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            TutorialSystem.Notify(actionData.tutorialEvent);

            persistenceManager.SavePlayerData();

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home));
            return spawnEntities;
        }

        /// <summary>
        /// Looks up the loot table, whose item and count lists run in parallel, and runs one
        /// single-copy SPAWN action per copy; e.g. items [x, y] with counts [2, 1] make three SPAWN
        /// calls. Each copy goes through its own bubble check, mission report and save in Spawn.
        /// </summary>
        private List<GameEntity> SpawnLootItems(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home, bool tweenToCellPos = false)
        {
            var spawnEntities = new List<GameEntity>();
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            var lootData = dataProvider.GetLootData(actionData.spawnLootId);
            for (var lootIter = 0; lootIter < lootData.item.Count; ++lootIter)
            {
                var itemId = lootData.item[lootIter];
                var count = lootData.count[lootIter];
                for (var itemSpawnIter = 0; itemSpawnIter < count; ++itemSpawnIter)
                {
                    var entityAction = new ActionData();
                    // The built action copies only the sound, effect, result id and a count of 1;
                    // it has no chain or tutorial event, so those run once below for the whole
                    // loot.
                    entityAction.id = "SpawnLootItems";
                    entityAction.audioClipId = actionData.audioClipId;
                    entityAction.resultCount = 1;
                    entityAction.resultFX = actionData.resultFX;
                    entityAction.resultId = itemId;
                    entityAction.type = ActionType.SPAWN;
                    spawnEntities.AddRange(HandleAction(entityAction, cell, initPos, trigger, home));
                }
            }

            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home));

            return spawnEntities;
        }

        /// <summary>
        /// Adds resultCount feathers and clamps the total to between 0 and the maximum for the
        /// player's current level; e.g. 8 + 5 with a max of 10 gives 10, and 3 - 5 gives 0.
        /// </summary>
        private List<GameEntity> IncreaseFeatherQuantity(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            var playerData = dataProvider.GetData<PlayerData>("playerData");
            playerData.currentFeatherQuantity = playerData.currentFeatherQuantity + actionData.resultCount;
            var maxLevelFeathers = dataProvider.GetMaxFeatherQuantityForLevel(dataProvider.GetPlayerLevel());
            playerData.currentFeatherQuantity = Mathf.Clamp(playerData.currentFeatherQuantity, 0, maxLevelFeathers);

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            TutorialSystem.Notify(actionData.tutorialEvent);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Draws one weighted loot entry from the pool and runs it as a SPAWN_LOOT action that
        /// copies this action's effect, count, destroyTrigger, sound, chain and tutorial event, so
        /// the chain runs once, inside SpawnLootItems.
        /// </summary>
        private List<GameEntity> SpawnLootPool(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var lootData = dataProvider.GetWeightedLootDataFromPool(actionData.lootPoolId);
            var nestedAction = new ActionData();

            nestedAction.id = "SpawnLootPool";
            nestedAction.type = ActionType.SPAWN_LOOT;
            nestedAction.spawnLootId = lootData.id;
            nestedAction.resultFX = actionData.resultFX;
            nestedAction.resultCount = actionData.resultCount;
            nestedAction.destroyTrigger = actionData.destroyTrigger;
            nestedAction.audioClipId = actionData.audioClipId;
            nestedAction.chainedAction = actionData.chainedAction;
            nestedAction.tutorialEvent = actionData.tutorialEvent;

            return HandleAction(nestedAction, cell, initPos, trigger, home);
        }

        /// <summary>
        /// With no empty cell, one coin object is spawned through SPAWN and the method returns at
        /// once, skipping the sound, tutorial event and chain. Otherwise the
        /// "spawn_coin_bag_in_code" action spawns bags, each given a CoinBag holding resultCount
        /// and a label showing that amount.
        /// </summary>
        private List<GameEntity> SpawnPercCoinBag(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();
            if (worldController.GetRandomEmptyCell() == null)
            {
                var coinObjects = dataProvider.GetObjects(GameObjectType.COIN);
                var biggestCoinDataVOId = string.Empty;
                // Starts from the first coin, then keeps overwriting with each later coin whose
                // goldValue is below resultCount; for coins valued [10, 50, 200] and 100 it ends
                // on 50, and with 5 it keeps 10.
                foreach(var coinObject in coinObjects)
                {
                    if (string.IsNullOrEmpty(biggestCoinDataVOId) ||
                        coinObject.goldValue < actionData.resultCount)
                    {
                        biggestCoinDataVOId = coinObject.id;
                    }
                }

                if (!string.IsNullOrEmpty(biggestCoinDataVOId))
                {
                    var spawnDataDirect = new ActionData();
                    spawnDataDirect.resultId = biggestCoinDataVOId;
                    spawnDataDirect.type = ActionType.SPAWN;
                    spawnDataDirect.resultCount = 1;
                    spawnEntities.AddRange(this.HandleAction(spawnDataDirect, cell, initPos, trigger, home, spawnEntities));
                    return spawnEntities;
                }
            }
            else
            {
                // This overload has no trigger, so a null cell is replaced by a random empty cell,
                // which exists in this branch.
                var spawnedEntities = this.HandleAction("spawn_coin_bag_in_code", cell, initPos);
                foreach (var entity in spawnedEntities)
                {
                    entity.AddCoinBag(actionData.resultCount);
                    // Each spawned bag's view needs a ViewText component, whose text is set to the
                    // formatted ceiling of resultCount.
                    entity.viewObject.GetComponent<Rendering.ViewText>().SetText(MergeKingdomUtils.GetFormattedCeilingValue(actionData.resultCount));
                }
            }

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            TutorialSystem.Notify(actionData.tutorialEvent);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Gives exactly resultCount gold, removes any coin bag from the trigger and shows white
        /// text; a trigger with a game object flies to the top-bar gold counter and is destroyed
        /// when it arrives, while no trigger means a merge earning.
        /// </summary>
        private List<GameEntity> CollectCoinPerc(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();
            var position = trigger == null ? initPos : trigger.GetPosition();
            objectFactory.ShowFloatingTextInWorld(string.Format("+{0}", actionData.resultCount), position, 2f, Color.white);
            objectFactory.CreateParticleFX("floatingCoinCollect", initPos);

            if (trigger != null && trigger.hasCoinBag)
            {
                trigger.RemoveCoinBag();
            }

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            dataProvider.AddSoftCurrency(actionData.resultCount);

            objectFactory.CreateParticleFX(actionData.resultFX, initPos);

            if (trigger != null && trigger.hasGameObject)
            {
                var objectData = dataProvider.GetObject(trigger.gameObject.id);
                EconomyTracker.TrackEarn("gold",
                    "tap", actionData.resultCount,
                    objectData.objectType.ToString(), objectData.id, objectData.level);
                var topBarSoftCurrencyPosition = MergeKingdomUtils.GetUIObjectWorldPosition("top_bar", "softCurrRectTransform");
                SceneAttachment.AttachCoroutine(ExecuteTweenAndDestroy(actionData, trigger, topBarSoftCurrencyPosition, configData.coinCollectToUITweenTime));
            }
            else
            {
                EconomyTracker.TrackEarn("gold",
                    "merge",
                    actionData.resultCount, GameObjectType.NONE.ToString(), "unknown");
            }

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            TutorialSystem.Notify(actionData.tutorialEvent);

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// Same as SpawnPercCoinBag except that the direct-coin fallback is taken only when no cell
        /// was given and no empty cell exists.
        /// </summary>
        private List<GameEntity> SpawnCoinBag(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();
            if (cell == null && worldController.GetRandomEmptyCell() == null)
            {
                var coinObjects = dataProvider.GetObjects(GameObjectType.COIN);
                var biggestCoinDataVOId = string.Empty;
                foreach (var coinObject in coinObjects)
                {
                    if (string.IsNullOrEmpty(biggestCoinDataVOId) ||
                        coinObject.goldValue < actionData.resultCount)
                    {
                        biggestCoinDataVOId = coinObject.id;
                    }
                }

                if (!string.IsNullOrEmpty(biggestCoinDataVOId))
                {
                    var spawnDataDirect = new ActionData();
                    spawnDataDirect.resultId = biggestCoinDataVOId;
                    spawnDataDirect.type = ActionType.SPAWN;
                    spawnDataDirect.resultCount = 1;
                    spawnEntities.AddRange(this.HandleAction(spawnDataDirect, cell, initPos, trigger, home, spawnEntities));
                    return spawnEntities;
                }
            }
            else
            {
                var spawnedEntities = this.HandleAction("spawn_coin_bag_in_code", cell, initPos);
                foreach (var entity in spawnedEntities)
                {
                    entity.AddCoinBag(actionData.resultCount);
                    entity.viewObject.GetComponent<Rendering.ViewText>().SetText(MergeKingdomUtils.GetFormattedCeilingValue(actionData.resultCount));
                }
            }

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            TutorialSystem.Notify(actionData.tutorialEvent);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        /// <summary>
        /// All or nothing: copies are spawned only when the board has at least resultCount empty
        /// cells, and they are made with CreateGridDupeEntity and run no actionOnSpawn. The CREATE
        /// mission is reported for resultCount even when nothing was spawned.
        /// </summary>
        private List<GameEntity> SpawnDupe(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger,GameEntity home, bool tweenToPosition = false)
        {
            var spawnEntities = new List<GameEntity>();
            
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            var resultData = dataProvider.GetObject(actionData.resultId);
            var cells = gridController.GetAllEmptyCells();
            if (resultData != null && cells.Count >= actionData.resultCount)
            {
                for (var i = 0; i < actionData.resultCount; i++)
                {
                    var shouldPlaceAtClickedCell = cell != null && !cell.IsVoidCell() && cell.IsEmpty() && !cell.IsDead() && !cell.IsLocked;
                    var gridPos = actionData.destroyTrigger && shouldPlaceAtClickedCell ? cell : cell != null ? worldController.GetClosestEmptyCell(cell.row, cell.column) : null;
                    var entity = objectFactory.CreateGridDupeEntity(resultData, null);

                    // handle any on give effects
                    if (gridPos != null && entity != null)
                    {
                        if (entity.hasGrid)
                        {
                            entity.grid.cell = gridPos;
                            entity.SetPosition(initPos);
                            if (tweenToPosition)
                            {
                                worldController.SetEntityPosition(entity, gridPos.row, gridPos.column, null,
                                    tweenToPosition, Easing.Functions.QuadraticEaseInOut);
                            }
                            else
                            {
                                worldController.SetEntityPosition(entity, gridPos.row, gridPos.column);
                            }
                        }

                        objectFactory.CreateParticleFX(actionData.resultFX, initPos);

                        audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
                        entity.isEntityIsHealed = true;

                        // entity was already checked non-null by the condition above, so every
                        // placed dupe is added.
                        if (entity != null)
                        {
                            spawnEntities.Add(entity);
                        }
                    }
                }
            }

            if (resultData != null)
            {
                missionController.HandleMissionEvent(MissionType.CREATE,
                    actionData.resultCount, resultData.id, resultData.objectType, initPos);
            }

            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home, spawnEntities));
            return spawnEntities;
        }

        #region Harvester
        /// <summary>
        /// Changes the player's harvester actions; a resultCount of 0 changes nothing but the
        /// tutorial event, save, sound and chain still run.
        /// </summary>
        private List<GameEntity> WorkerAction(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            if (Mathf.Abs(actionData.resultCount) > 0)
            {
                var playerData = dataProvider.GetData<PlayerData>("playerData");

                // The value 7122 is handled apart from the others: instead of being added, it
                // fills the current actions up to the maximum and records how many were filled,
                // e.g. 4 of 10 records 6.
                if (actionData.resultCount == 7122)
                {
                    if (playerData.harvesterCurrentActions < playerData.harvesterMaxActions)
                    {
                        var filledActions = playerData.harvesterMaxActions - playerData.harvesterCurrentActions;
                        playerData.harvesterCurrentActions = playerData.harvesterMaxActions;

                        GameTracker.TrackHarvesterActionFillUp("fill_up", filledActions);
                        if (UIDataContext.IsHarvesterHUDEnabled())
                        {
                            objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                        }
                    }
                }
                else
                {
                    // Other values, positive or negative, are added without clamping; the effect
                    // plays only for a gain while the harvester HUD is on.
                    playerData.harvesterCurrentActions += actionData.resultCount;
                    if (actionData.resultCount > 0 && UIDataContext.IsHarvesterHUDEnabled())
                    {
                        objectFactory.CreateParticleFX(actionData.resultFX, initPos);
                    }
                }
            }

            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home));
            return spawnEntities;
        }

        /// <summary>
        /// Raises harvesterMaxActions by resultCount without touching the current actions, shows
        /// "+n" on the harvester boost display and records the increase.
        /// </summary>
        private List<GameEntity> IncreaseWorkerCap(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();
            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            var playerData = dataProvider.GetData<PlayerData>("playerData");
            playerData.harvesterMaxActions += actionData.resultCount;

            UIDataContext.SetBoostHarvesterAction(string.Format("+{0}", actionData.resultCount));
            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);

            GameTracker.TrackHarvesterActionFillUp("cap_increase", actionData.resultCount);

            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home));
            return spawnEntities;
        }
        #endregion

        /// <summary>
        /// Adds resultCount experience, recalculates the kingdom level and compares levels before
        /// and after. A level-up raises OnPlayerLevelUp, sends the level-up events and runs the
        /// reward action for the new level; the UI is then updated at once or through an animated
        /// sequence, depending on which experience system is active.
        /// </summary>
        private List<GameEntity> GainExperience(ActionData actionData, Cell cell, Vector3 initPos, GameEntity trigger, GameEntity home)
        {
            var spawnEntities = new List<GameEntity>();

            if (actionData.destroyTrigger && trigger != null)
            {
                objectFactory.DestroyGameEntity(trigger);
            }

            var playerData = dataProvider.GetData<PlayerData>("playerData");        
            var beforeKLevel = dataProvider.GetPlayerLevel();
            dataProvider.GainExperience(actionData.resultCount);
            dataProvider.CalculateKingdomLevel();
            // Only the levels before and after are compared, so a jump from 4 to 6 raises
            // OnPlayerLevelUp(4, 6) once and runs only level 6's reward action and dialog.
            var newKLevel = dataProvider.GetPlayerLevel();
            GGLogger.GetLogWriter("Global").Log(LogLevel.Info,
                "Gained experience, current experience " + playerData.experience);

            var leveledUp = beforeKLevel < newKLevel;
            if (leveledUp)
            {
                OnPlayerLevelUp?.Invoke(beforeKLevel, newKLevel);

                GameTracker.TrackLevelUp();
                TutorialSystem.Notify("data_generic_level_up");
                // The level-specific event uses GetPlayerLevelForUI, the number the UI shows, not
                // newKLevel.
                TutorialSystem.Notify("data_level_up_" + dataProvider.GetPlayerLevelForUI());
            }

            // When GetIsPre_1_29_0_ExperienceSystem is true, the experience bar and level-up
            // dialog are set right away and the popup waits only for the game GUI state; otherwise
            // StartExperienceAnimationSequence schedules them after the floating text.
            if (dataProvider.GetIsPre_1_29_0_ExperienceSystem())
            {
                UIDataContext.SetPlayerExperience(playerData.experience);
                if (leveledUp)
                {
                    UIDataContext.DisableAllLevelUpItems();
                    UIDataContext.SetLevelUpDialogText(dataProvider.GetPlayerLevelUpDetailsForLevel(newKLevel));
                    UIDataContext.SetLevelUpDialogImages(dataProvider.GetPlayerLevelUpImagePathsForLevel(newKLevel));

                    GGLogger.GetLogWriter("Global").Log(LogLevel.Info, "Player leveled up to " + newKLevel);
                    spawnEntities.AddRange(HandleAction(dataProvider.GetPlayerActionForLevel(newKLevel), cell, initPos, trigger, home));
                    SceneAttachment.AttachCoroutine(this.WaitToShowLevelUpScreen(newKLevel));
                }

                // spawn a floating text
                if (actionData.resultCount > 0)
                {
                    objectFactory.ShowFloatingExperience(initPos, actionData.resultCount);
                }
            }
            else
            {
                StartExperienceAnimationSequence(leveledUp, initPos, actionData.resultCount,
                    playerData.experience, newKLevel);
                if (leveledUp)
                {
                    spawnEntities.AddRange(HandleAction(dataProvider.GetPlayerActionForLevel(newKLevel), cell, initPos, trigger, home));
                }
            }

            // The HAVE_CP mission gets the player's total experience after the gain, not the
            // amount just added.
            missionController.HandleMissionEvent(MissionType.HAVE_CP, playerData.experience, string.Empty, GameObjectType.NONE, initPos);
            TutorialSystem.Notify(actionData.tutorialEvent);
            persistenceManager.SavePlayerData();

            audioService.PlayEffect(actionData.audioClipId, 1f, 1f, false);
            spawnEntities.AddRange(HandleAction(actionData.chainedAction, cell, initPos, trigger, home));
            return spawnEntities;
        }

        /// <summary>
        /// Shows the floating experience, stores the "levelUp" flag, and after floatingTextAnimTime
        /// pushes tweened experience and level data to the UI; on a level-up, a second
        /// floatingTextAnimTime delay fills in the dialog, so with 1.5 s it appears after 3 s.
        /// </summary>
        private void StartExperienceAnimationSequence(bool levelUp, Vector3 initPos, int addedExperience, int currentExperience, int nextLevel)
        {
            var config = dataProvider.GetGameConfig();
            var floatingTextAnimTime = config.floatingTextAnimTime;
            var levelUpAnimTime = config.levelUpAnimTime;

            if (addedExperience > 0)
            {
                objectFactory.ShowFloatingExperience(initPos, addedExperience, floatingTextAnimTime);
            }

            // The stored flag is written only while it is false, so once set to true a later gain
            // without a level-up does not clear it.
            if (!database.GetBool("levelUp", false))
            {
                database.SetBool("levelUp", levelUp);
            }

            // Captured now, so the popup decision follows lockLevelUpPanel as it was when the
            // sequence started.
            var displayLevelUp = !lockLevelUpPanel;
            MergeKingdomUtils.DelayedCall(floatingTextAnimTime, () =>
            {
                var experienceData = new BindingExperienceData();
                experienceData.levelUp = levelUp;
                experienceData.tween = true;
                experienceData.animationTime = levelUpAnimTime;
                experienceData.gainedExperience = addedExperience;

                UIDataContext.SetPlayerExperience(currentExperience, experienceData);
                // The experience data goes out twice: through SetPlayerExperience and again under
                // the "game.ui.player.experience.data" binding key.
                UIDataContext.instance.SetValue("game.ui.player.experience.data", experienceData, false);

                UIDataContext.instance.SetValue("game.ui.player.level",
                    dataProvider.GetPlayerLevelForUI(), false);
                if (levelUp)
                {
                    MergeKingdomUtils.DelayedCall(floatingTextAnimTime, () =>
                    {
                        UIDataContext.DisableAllLevelUpItems();
                        UIDataContext.SetLevelUpDialogText(dataProvider.GetPlayerLevelUpDetailsForLevel(nextLevel));
                        UIDataContext.SetLevelUpDialogImages(dataProvider.GetPlayerLevelUpImagePathsForLevel(nextLevel));

                        GGLogger.GetLogWriter("Global").Log(LogLevel.Info, "Player leveled up to " + nextLevel);
                        if (displayLevelUp)
                        {
                            SceneAttachment.AttachCoroutine(this.WaitToShowLevelUpScreen(nextLevel));
                        }
                    }, false);
                }
            }, false);
        }

        /// <summary>
        /// Checks every frame until the GUI state is "game", then raises OnPlayerLevelUpPopUpOpen,
        /// adds the "levelup_popup" panel and plays the level's sound action with no trigger.
        /// </summary>
        private IEnumerator WaitToShowLevelUpScreen(int currentLevel)
        {
            // If the GUI never returns to the "game" state, the coroutine keeps waiting and the
            // popup never opens.
            while (gramGUI.currentState.state != "game")
            {
                yield return null;
            }

			OnPlayerLevelUpPopUpOpen?.Invoke(currentLevel);
            guiNodeSystem.AddPanelNode("levelup_popup", true);

            // handle level up sounds
            HandleAction(dataProvider.GetPlayerAudioActionForLevel(currentLevel));
        }
    }
}
