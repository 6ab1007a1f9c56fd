/*
 * Drives healing of dead land by phoenix entities. Heal aims a new phoenix at the dead cell
 * closest to a trigger cell and starts its flight. Execute checks each phoenix every frame, and
 * once one sits on its target centre it shows the heal, sends surplus power on as further spirits,
 * runs the on-heal logic if the cell is no longer dead, and destroys the phoenix.
 * ExecuteOnHealAction grants heal and discovery rewards once an occupant's whole footprint is
 * healed. EndDrag lets a dragged spirit be dropped on eligible dead land.
 */
using UnityEngine;

using Entitas;
using BrataRen.Framework;

using BrataRen.Framework.Logger;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Rendering;

using BrataRen.MergeKingdom.Tracker;
using BrataRen.Framework.Tutorial;

namespace BrataRen.MergeKingdom.Controllers
{
    public class HealController : IInitializeSystem, IExecuteSystem, TapHandler, DragHandler
    {
        private GridController gridController;
        private GridRenderController gridRenderController;
        private WorldController worldController;
        private MissionController missionController;
        /// <summary>
        /// The constructor sets neither public field, so both must be assigned before the methods
        /// that use them run.
        /// </summary>
        public  ActionController actionController;
        public VialOfKnowledgeController vialOfKnowledgeController;
        private DataProvider dataProvider;
        private Framework.IsoMath.IsoTransform isoTransform;
        private ObjectFactory objectFactory;
        private PersistenceManager persistenceManager;

        /// <summary>
        /// These events are static, so handlers are shared across instances; OnHealEntity is raised
        /// with the occupant once its footprint is fully healed.
        /// </summary>
        public static event HealEntityDelegate OnHealEntity;
        public delegate void HealEntityDelegate(GameEntity entity);

        public delegate void WillDiscoverDelegate(ObjectDataVO objectData);
        public static event WillDiscoverDelegate WillDiscoverEntity;

        public bool lockDiscovery = false;
        /// <summary>
        /// When true, EndDrag returns at once and a dropped spirit does nothing.
        /// </summary>
        public bool lockDrag = false;

        public HealController(GridController gridController, GridRenderController gridRenderController, WorldController worldController, MissionController missionController, PersistenceManager persistenceManager)
        {
            this.gridController = gridController;
            this.gridRenderController = gridRenderController;
            this.worldController = worldController;
            this.missionController = missionController;
            this.persistenceManager = persistenceManager;
        }

        /// <summary>
        /// Services are resolved here and not in the constructor, so Execute and Heal need
        /// Initialize to have run first.
        /// </summary>
        public void Initialize()
        {
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            isoTransform = ServiceLocator.Instance.GetService<Framework.IsoMath.IsoTransform>();
            objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
        }

        public void Execute()
        {
            GameEntity[] entities = Contexts.sharedInstance.game.GetGroup(GameMatcher.Phoenix).GetEntities();
            foreach (GameEntity phoenixEntity in entities)
            {
                Vector2 iso = isoTransform.CartToIsoCenter(phoenixEntity.phoenix.healingCell.row, phoenixEntity.phoenix.healingCell.column);
                // Arrival means the x,y position matches the target cell centre within
                // Mathf.Epsilon, so the flight started in Heal must end exactly there for the heal
                // to land.
                bool areEqual = ((Vector2)phoenixEntity.GetPosition() - iso).sqrMagnitude < Mathf.Epsilon;

                if (areEqual)
                {
                    Cell healedCell = phoenixEntity.phoenix.healingCell;
                    gridRenderController.HealCellVisually(healedCell, phoenixEntity.phoenix.healingPower);
                    objectFactory.CreateParticleFX(dataProvider.GetTileHealEffectPathForTile(healedCell.typeId), iso);
                    AnimateSpiritSplit(phoenixEntity.phoenix.leftoverHealingPower, healedCell, iso);
                    // Actions and the HEAL_LAND mission count apply only if this heal lifted the
                    // cell out of the dead state. A partial heal still gets the visuals above, and
                    // the phoenix is destroyed either way.
                    if (!healedCell.IsDead())
                    {
                        ExecuteOnHealAction(healedCell, iso);
                        missionController.HandleMissionEvent(MissionType.HEAL_LAND, 1, string.Empty, GameObjectType.NONE, iso);
                    }
                    objectFactory.DestroyGameEntity(phoenixEntity);
                }
            }
        }

        /// <summary>
        /// Spends the surplus in chunks, each one a spirit sent with its full landHealingPower from
        /// the healed cell, which is also excluded as a target. With spirit powers 5, 10, 20 in
        /// data order and 12 left, 10 is sent (2 left), then 5 (-3 left), and the loop stops; so
        /// the last spirit may exceed what remained. The loop only ends if each chosen power is
        /// positive.
        /// </summary>
        private void AnimateSpiritSplit(float leftOver, Cell healingCell, Vector3 targetPos)
        {
            while (leftOver > 0)
            {
                ObjectDataVO phoenixSpirit = GetPhoenixWithHealingPower(leftOver);
                leftOver -= phoenixSpirit.landHealingPower;
                Heal(phoenixSpirit, phoenixSpirit.landHealingPower, healingCell, healingCell);
            }
        }

        /// <summary>
        /// Scans PHOENIX_SPIRIT entries with PHOENIX spawn type in data order. The first is taken
        /// outright, and each later one replaces it if its power is at most healingPower. With 5,
        /// 10, 20 and 12 the result is 10; with 2 it stays 5; with no matching entries it is null.
        /// </summary>
        private ObjectDataVO GetPhoenixWithHealingPower(float healingPower)
        {
            ObjectDataVO chosenPhoenix = null;
            ObjectDataRoot spiritDataRoot = dataProvider.GetData<ObjectDataRoot>("object_data");
            //find the correct heal phoenix for the leftover healing power
            foreach (ObjectDataVO objectData in spiritDataRoot.root)
            {
                if (objectData.objectType.Equals(GameObjectType.PHOENIX_SPIRIT) && objectData.spawnType.Equals(SpawnType.PHOENIX))
                {
                    if (chosenPhoenix == null)
                    {
                        chosenPhoenix = objectData;
                    }
                    else
                    {
                        //try get strongest possible phoenix to fit the new healing power
                        if (objectData.landHealingPower <= healingPower)
                        {
                            chosenPhoenix = objectData;
                        }
                    }
                }
            }
            return chosenPhoenix;
        }

        /// <summary>
        /// Creates one phoenix aimed at the dead cell closest to triggerCell, skipping ignoreCell.
        /// Nothing is created for null data, for non-positive power, or when no dead cell is found.
        /// </summary>
        public void Heal(ObjectDataVO objectData, float healingPower, Cell triggerCell, Cell ignoreCell = null)
        {

            if (objectData == null || healingPower <= 0) return;

            Cell dstCell = worldController.GetClosestDeadCell(triggerCell.row, triggerCell.column, ignoreCell);
            if (dstCell == null) return;

            GameEntity phoenixEntity = objectFactory.CreatePhoenixEntity(objectData);

            phoenixEntity.phoenix.healingCell = dstCell;
            phoenixEntity.phoenix.healingPower = healingPower;
            // Surplus is clamped at zero and taken from deadHP before HealCell runs: power 30 on
            // 20 dead HP leaves 10, and power 15 leaves 0.
            float leftOver = healingPower - dstCell.deadHP;
            if (leftOver < 0) leftOver = 0;
            phoenixEntity.phoenix.leftoverHealingPower = leftOver;
            GGLogger.GetLogWriter("Global").Log(LogLevel.Info, "Will heal with power: " + healingPower + " and leftover power: " + leftOver);
            gridRenderController.HealCell(dstCell, healingPower);
            GGLogger.GetLogWriter("Global").Log(LogLevel.Info, "Cell dead hp: " + dstCell.deadHP + " row: " + dstCell.row + " column: " + dstCell.column);
            Vector2 cellPos = isoTransform.CartToIsoCenter(triggerCell.row, triggerCell.column);
            phoenixEntity.SetPosition(cellPos);
            phoenixEntity.FlatZCoordinate();
            // The first leg is a hop of length one in a random direction (the unit-circle point is
            // normalized), lasting 1 / moveSpeed.
            Vector3 toPos = phoenixEntity.GetPosition() + (Vector3)Random.insideUnitCircle.normalized;
            float distance = Vector3.Distance(toPos, phoenixEntity.GetPosition());
            float time = distance / objectData.moveSpeed;
            phoenixEntity.MoveToPosition(toPos, time, Easing.Functions.BackEaseOut);

            // The second leg is measured from the position read here and is started only for
            // entities with a view; its end point is the centre Execute waits for.
            if (phoenixEntity.hasView)
            {
                Vector2 isoTarget = isoTransform.CartToIsoCenter(dstCell.row, dstCell.column);
                distance = Vector3.Distance(isoTarget, phoenixEntity.GetPosition());
                time = distance / objectData.moveSpeed;
                phoenixEntity.MoveToPosition(isoTarget, time, Easing.Functions.QuadraticEaseIn);
            }
        }

        /// <summary>
        /// Empty cells and occupants whose footprint still has unhealed cells are skipped, so a
        /// multi-cell object is rewarded only when its last cell heals.
        /// </summary>
        public void ExecuteOnHealAction(Cell healedCell, Vector3 healPos)
        {
            if (healedCell == null || healedCell.IsEmpty())
            {
                return;
            }

            if (gridController.AreAllCellsInFootprintHealed(healedCell))
            {
                ObjectDataVO objectData = dataProvider.GetObject(healedCell.GetOccupant().gameObject.id);
                if (!string.IsNullOrEmpty(objectData.actionOnHeal))
                {
                    actionController.HandleAction(objectData.actionOnHeal, healedCell, healPos, healedCell.GetOccupant(), healedCell.GetOccupant());
                }

                if (OnHealEntity != null)
                {
                    OnHealEntity.Invoke(healedCell.GetOccupant());
                }

                // Everything in this block, from the UI and discovery action to the XP reward,
                // event and tutorial notice, depends on the object being discoverable and
                // DiscoverItem returning true.
                if (objectData.isDiscoverable && dataProvider.DiscoverItem(objectData.id))
                {
                    UIDataContext.SetDiscroveredItem(objectData.imagePath, objectData.displayName);
                    actionController.HandleAction(objectData.actionOnDiscovery, healedCell.GetOccupant(), healedCell.GetOccupant());
                    
                    GameTracker.TrackDiscovery(objectData.objectType.ToString(), objectData.id, objectData.level, objectData.xpOnDiscovery);

                    vialOfKnowledgeController.OnDiscoverItem(healPos, objectData);
                    if (objectData.xpOnDiscovery > 0)
                    {
                        // The XP reward is an ActionData built here, with no trigger entity and
                        // destroyTrigger false.
                        ActionData discoveryRewardData = new ActionData();
                        discoveryRewardData.id = "disc_xp_reward";
                        discoveryRewardData.resultCount = objectData.xpOnDiscovery;
                        discoveryRewardData.type = ActionType.EXPERIENCE;
                        discoveryRewardData.destroyTrigger = false;

                        actionController.HandleAction(discoveryRewardData, null, healPos, null);            
                    }

                    if (WillDiscoverEntity != null)
                    {
                        WillDiscoverEntity.Invoke(objectData);
                    }

                    TutorialSystem.Notify("discovered_" + objectData.id);
                }

                // HeroQuestContextController only shows its UI over quest buildings carrying this
                // flag.
                if (!healedCell.GetOccupant().isEntityIsHealed)
                {
                    healedCell.GetOccupant().isEntityIsHealed = true;
                }

                TutorialSystem.Notify("healed_" + objectData.id);
                UpdateAllFootprintCellsFromCell(healedCell);

                // Healing the KEEP also saves player data to the server.
                if (objectData != null && objectData.objectType == GameObjectType.KEEP)
                {
                    persistenceManager.SaveServerPlayerData();
                }
            }
        }

        /// <summary>
        /// Runs the footprint reveal animation as a coroutine for the footprint's highest-priority
        /// entity, and does nothing if there is none.
        /// </summary>
        private void UpdateAllFootprintCellsFromCell(Cell healedCell)
        {
            GameEntity occupantEntity = gridController.GetHighestPriorityFootprintEntity(healedCell);

            if (occupantEntity == null)
            {
                return;
            }

            Framework.SceneAttach.SceneAttachment.AttachCoroutine(gridRenderController.DoRevealFootprintAnimation(occupantEntity, false, false));
        }

        public bool TapDown(Vector2 touchPos, GameEntity tapped)
        {
            return false;
        }

        /// <summary>
        /// Shows the HP bar of the cell under the touch, whatever was tapped, after converting the
        /// touch from screen to world space. Always returns false.
        /// </summary>
        public bool TapUp(Vector2 touchPos, GameEntity tapped)
        {
            Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(touchPos);
            Cell tappedCell = worldController.GetCell(touchPosWorld);
            if(tappedCell != null)
            gridRenderController.ShowHPBar(tappedCell, 0);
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
        /// Only PHOENIX_SPIRIT entities act on drop. The drop point is mapped to a cell, and if
        /// that cell is eligible the spirit's actionOnTap runs with the cell, the world position
        /// and the spirit. Always returns false.
        /// </summary>
        public bool EndDrag(Vector2 touchPos, GameEntity dragged)
        {
            if (lockDrag) 
                return false;
            if (dragged != null && dragged.hasGameObject)
            {
                ObjectDataVO objectData = dataProvider.GetObject(dragged.gameObject.id);

                if (objectData.objectType.Equals(GameObjectType.PHOENIX_SPIRIT))
                {
                    Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(touchPos);
                    Cell tappedCell = worldController.GetCell(touchPosWorld);
                    if (tappedCell != null)
                    {
                        // The cell must be dead, free of cloud, and pass
                        // IsCellDeadAndAdjentToHealedLand; other drops are ignored.
                        if (tappedCell.IsDead() && !worldController.HasCloudAt(tappedCell.row, tappedCell.column) && worldController.IsCellDeadAndAdjentToHealedLand(tappedCell))
                        {
                            actionController.HandleAction(objectData.actionOnTap, tappedCell, touchPosWorld, dragged);
                        }
                    }

                }
            }
            return false;
        }
    }
}
