using System;
using System.Collections.Generic;
using BrataRen.Framework.IsoMath;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Components;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Rendering;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom
{
    /// <summary>
    /// Creates and destroys the kingdom's game entities (Contexts.sharedInstance.game) with their
    /// views: a view is a GameObject in the scene named after the object's id, under
    /// gridObjectLayerRoot. An entity's components start from its object data (container, loot,
    /// tap sequence, pedestal, hut, gear slots, footprint...). Effects and floating texts are
    /// short-lived scene objects. Prefabs are engine assets: a prefab here is the name of the view
    /// it makes, with the components that prefab carries (prefabComponents).
    /// </summary>
    public class ObjectFactory
    {
        public const float PARTICLE_FX_TIME = 1f;
        public const float FLOATING_EXPERIENCE_TIME = 1.5f;

        public static event Action<GameEntity> OnCreateGridEntity;

        private static readonly Dictionary<string, Type> prefabComponents = new Dictionary<string, Type>
        {
            { "addedStats", typeof(AddedStatFX) }
        };

        private GridController gridController;
        private GameObject gridObjectLayer;
        private long nextUniqueId = 1;

        public ObjectFactory(GridController gridController)
        {
            this.gridController = gridController;
        }

        public Transform gridObjectLayerRoot
        {
            get
            {
                if (!gridObjectLayer)
                {
                    gridObjectLayer = new GameObject("GridObjectLayer");
                }

                return gridObjectLayer.transform;
            }
        }

        #region Entities
        /// <summary>
        /// An object standing on the cell (on none when cell is null), its view on the cell's
        /// centre. mapObject, when given, is the saved object it restores; isNew tells that the
        /// object has just appeared in the world (OnCreateGridEntity is raised for it).
        /// </summary>
        public GameEntity CreateGridEntity(ObjectDataVO objectData, MapObjectData mapObject, bool isNew, Cell cell)
        {
            GameEntity entity = CreateObjectEntity(objectData, mapObject != null ? mapObject.uniqueId : 0);
            entity.AddGrid(cell);
            if (objectData.footprint != null)
            {
                entity.AddFootprint(objectData.footprint, null);
            }

            if (cell != null)
            {
                gridController.PlaceOnGrid(entity);
                entity.isEntityIsHealed = !cell.IsDead();
                IsoTransform isoTransform = ServiceLocator.Instance.GetService<IsoTransform>();
                if (isoTransform != null)
                {
                    entity.SetPosition(isoTransform.CartToIsoCenter(cell.row, cell.column));
                }
            }

            if (mapObject != null)
            {
                mapObject.ApplyTo(entity);
            }

            if (isNew && OnCreateGridEntity != null)
            {
                OnCreateGridEntity(entity);
            }

            return entity;
        }

        /// <summary>
        /// A duplicate of the object, made for the grid but not yet on a cell.
        /// </summary>
        public GameEntity CreateGridDupeEntity(ObjectDataVO objectData, MapObjectData mapObject)
        {
            GameEntity entity = CreateGridEntity(objectData, mapObject, mapObject == null, null);
            entity.AddDupe(objectData.id, (int)objectData.gemCost);
            return entity;
        }

        /// <summary>
        /// A worker that lives in the home object (its hut); it stands on no cell.
        /// </summary>
        public GameEntity CreateHarvesterEntity(ObjectDataVO objectData, MapObjectData mapObject, GameEntity home)
        {
            GameEntity entity = CreateObjectEntity(objectData, mapObject != null ? mapObject.uniqueId : 0);
            entity.AddHarvester(home != null && home.hasGameObject ? home.gameObject.id : null, home != null && home.hasGameObject ? home.gameObject.uniqueId : 0, null, 0f, objectData.moveSpeed, 1f, 0f);
            entity.isEntityIsHealed = true;
            if (mapObject != null)
            {
                mapObject.ApplyTo(entity);
            }

            return entity;
        }

        public GameEntity CreateLootBubbleEntity(ObjectDataVO objectData)
        {
            GameEntity entity = CreateObjectEntity(objectData, 0);
            if (!entity.hasLootContainer)
            {
                entity.AddLootContainer(new List<string>());
            }

            entity.AddFloating(objectData.moveSpeed, 0f, objectData.canTap);
            entity.isEntityIsHealed = true;
            return entity;
        }

        /// <summary>
        /// A phoenix spirit in flight; its healer sets the cell it heals.
        /// </summary>
        public GameEntity CreatePhoenixEntity(ObjectDataVO objectData)
        {
            GameEntity entity = CreateObjectEntity(objectData, 0);
            entity.AddPhoenix(objectData.moveSpeed, 0f, 0f, null);
            entity.gameObject.excludeFromSave = true;
            entity.isEntityIsHealed = true;
            return entity;
        }

        /// <summary>
        /// Frees the entity's cells, destroys its view and the entity; an entity already destroyed
        /// is left alone. i_showEffect is whether callers want the removal shown; views here play
        /// no effect, so both remove the entity alike.
        /// </summary>
        public void DestroyGameEntity(GameEntity entity, bool i_showEffect = true)
        {
            if (entity == null || !Contexts.sharedInstance.game.HasEntity(entity))
            {
                return;
            }

            gridController.RemoveFromGrid(entity);
            UnloadPrefab(entity);
            Contexts.sharedInstance.game.DestroyEntity(entity);
        }

        /// <summary>
        /// A saved object keeps its unique id; a new one takes the next id of the player's save
        /// (the factory's own count when there is no game data).
        /// </summary>
        private GameEntity CreateObjectEntity(ObjectDataVO objectData, long uniqueId)
        {
            DataProvider dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            if (uniqueId <= 0)
            {
                uniqueId = dataProvider != null ? dataProvider.GenerateUniqueId() : nextUniqueId++;
            }
            else if (dataProvider != null && uniqueId > dataProvider.GetPlayerData().lastUniqueId)
            {
                dataProvider.GetPlayerData().lastUniqueId = uniqueId;
            }

            GameEntity entity = Contexts.sharedInstance.game.CreateEntity();
            entity.AddGameObject(objectData.id, objectData.isMergeable, objectData.canDrag, uniqueId, objectData.level, objectData.objectType, objectData.excludeFromSave);
            entity.AddPosition(Vector3.zero);
            entity.AddTween(Vector3.zero, Vector3.zero, Easing.Functions.Linear, false, 0f, 0f);
            LoadPrefab(entity, objectData.prefabPath, gridObjectLayerRoot);

            if (!string.IsNullOrEmpty(objectData.containedObjectId))
            {
                entity.AddObjectContainer(objectData.containedObjectId, objectData.containerSize, objectData.containerStartCount);
            }

            if (objectData.loot != null)
            {
                entity.AddLootContainer(new List<string>(objectData.loot));
            }

            if (objectData.tapSequence != null && objectData.tapSequence.Length > 0)
            {
                entity.AddTapSequenceAction(objectData.tapSequence, 0);
            }

            if (!string.IsNullOrEmpty(objectData.timedAction))
            {
                entity.AddTimedAction(true, objectData.timedActionTime, 0f, objectData.timedActionLoops);
            }

            if (objectData.isHeroPedestal)
            {
                entity.AddHeroPedestal(objectData.pedestalContainedObject, 0, objectData.pedestalTargetCharges);
            }

            if (!string.IsNullOrEmpty(objectData.hutHarvesterId))
            {
                entity.AddHut(objectData.workActionCapIncrease, objectData.hutHarvesterId);
            }

            if (objectData.gearSlots != null)
            {
                List<GearSlot> gearSlots = new List<GearSlot>();
                foreach (GearSlot slot in objectData.gearSlots)
                {
                    gearSlots.Add(new GearSlot { gearId = slot.gearId, gearType = slot.gearType, gearSlotType = slot.gearSlotType });
                }

                entity.AddGearHolder(gearSlots);
                entity.AddHeroLevel(0f, 0, 0, 0);
            }

            if (objectData.objectType == GameObjectType.GEAR)
            {
                entity.AddGear(objectData.id);
            }

            if (objectData.heroBoost != null)
            {
                entity.AddHeroBoostObject(objectData.heroBoost);
            }

            entity.isSagaCampaignChest = objectData.isSagaCampaignChest;

            if (objectData.gemChestDays > 0)
            {
                entity.AddGemChest30Day(0, objectData.gemChestDays, GEM_CHEST_STATE.EMPTY);
            }

            entity.isHeroQuestBuilding = objectData.objectType == GameObjectType.HERO_QUEST_BUILDING;
            return entity;
        }

        #endregion

        #region Views
        /// <summary>
        /// Gives the entity a view made from the prefab under parent, where its old view stood (a
        /// view it had is replaced).
        /// </summary>
        public void LoadPrefab(GameEntity entity, string prefab, Transform parent)
        {
            Vector3 position = entity.hasView ? entity.GetPosition() : (entity.hasPosition ? entity.position.position : Vector3.zero);
            UnloadPrefab(entity);

            GameObject view = new GameObject(entity.hasGameObject ? entity.gameObject.id : prefab);
            if (parent != null)
            {
                view.transform.SetParent(parent);
            }

            view.transform.position = position;
            List<SpriteRenderer> renderers = new List<SpriteRenderer> { view.AddComponent<SpriteRenderer>() };
            view.AddComponent<ViewText>();
            AddPrefabComponent(view, prefab);
            entity.AddView(view, renderers);
        }

        public void UnloadPrefab(GameEntity entity)
        {
            if (entity == null || !entity.hasView)
            {
                return;
            }

            UnityEngine.Object.Destroy(entity.viewObject);
            entity.RemoveView();
        }

        /// <summary>
        /// A short-lived effect at the position (nothing for an empty id).
        /// </summary>
        public GameObject CreateParticleFX(string fxId, Vector3 position)
        {
            if (string.IsNullOrEmpty(fxId))
            {
                return null;
            }

            GameObject fx = new GameObject(fxId);
            fx.transform.position = position;
            AddPrefabComponent(fx, fxId);
            ExpireAfter(fx, PARTICLE_FX_TIME);
            return fx;
        }

        /// <summary>
        /// A text over the world at the position, gone after duration seconds.
        /// </summary>
        public GameObject ShowFloatingTextInWorld(string text, Vector3 position, float duration, Color color)
        {
            GameObject floatingText = new GameObject("floating_text");
            floatingText.transform.position = position;
            floatingText.AddComponent<Text>().text = text;
            ExpireAfter(floatingText, duration);
            return floatingText;
        }

        public GameObject ShowFloatingExperience(Vector3 position, int amount, float duration = FLOATING_EXPERIENCE_TIME)
        {
            return ShowFloatingTextInWorld(string.Format("+{0} XP", amount), position, duration, Color.white);
        }

        private static void AddPrefabComponent(GameObject view, string prefab)
        {
            Type componentType;
            if (prefab != null && prefabComponents.TryGetValue(prefab, out componentType))
            {
                view.AddComponent(componentType);
            }
        }

        private static void ExpireAfter(GameObject gameObject, float seconds)
        {
            MergeKingdomUtils.DelayedCall(seconds, () => UnityEngine.Object.Destroy(gameObject), false);
        }
        #endregion
    }
}
