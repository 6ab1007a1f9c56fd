/*
 * One saved world object: its object id and unique id, where it stands (a grid cell, or a world
 * position when it has no cell), and the state of the components it carries. Fields are null (or
 * -1 for the cell) when the entity lacks that part. FromEntity reads an entity; ApplyTo writes the
 * saved state back into an entity the object factory made from the same object data.
 */
using System.Collections.Generic;
using BrataRen.MergeKingdom.Components;
using UnityEngine;

namespace BrataRen.MergeKingdom.Data
{
    /// <summary>
    /// Its parts are plain public fields, so a saved record can be read back by the JSON serializer
    /// as it is.
    /// </summary>
    public class MapObjectData
    {
        public string id;
        public long uniqueId;
        /// <summary>
        /// Starts at -1 so that a record with no grid cell fails HasCell; FromEntity sets row and
        /// column only together, from the same cell.
        /// </summary>
        public int row = -1;
        public int column = -1;
        /// <summary>
        /// Set only when the entity has no cell but has a view; an entity with neither keeps 0, 0
        /// here and -1 for the cell.
        /// </summary>
        public float x;
        public float y;
        public bool healed;
        /// <summary>
        /// The unique id of the hut a harvester or knight belongs to, or 0 when the entity is
        /// neither.
        /// </summary>
        public long homeUniqueId;

        /// <summary>
        /// Nullable so that null marks an entity without that component, kept apart from a real
        /// count or amount of 0.
        /// </summary>
        public int? containerCount;
        public List<string> loot;
        public HeroLevelRecord heroLevel;
        public List<GearSlot> gearSlots;
        public int? pedestalCharges;
        public double? coinBag;
        public int? tapSequenceIndex;
        public TimedActionRecord timedAction;
        public GemChestRecord gemChest;

        public bool HasCell
        {
            // Both must be 0 or more; for example row 3 with column -1 counts as no cell.
            get { return row >= 0 && column >= 0; }
        }

        /// <summary>
        /// The entity must carry a GameObject component, since its id and unique id are read here
        /// without a check.
        /// </summary>
        public static MapObjectData FromEntity(GameEntity entity)
        {
            MapObjectData data = new MapObjectData();
            data.id = entity.gameObject.id;
            data.uniqueId = entity.gameObject.uniqueId;
            data.healed = entity.isEntityIsHealed;

            // The cell wins over the view: a gridded entity never gets its position saved, and one
            // whose grid has no cell falls back to the view position.
            if (entity.hasGrid && entity.grid.cell != null)
            {
                data.row = entity.grid.cell.row;
                data.column = entity.grid.cell.column;
            }
            else if (entity.hasView)
            {
                Vector3 position = entity.GetPosition();
                data.x = position.x;
                data.y = position.y;
            }

            // An entity that is both a harvester and a knight saves the harvester's hut.
            if (entity.hasHarvester)
            {
                data.homeUniqueId = entity.harvester.hutUniqueId;
            }
            else if (entity.hasKnight)
            {
                data.homeUniqueId = entity.knight.hutUniqueId;
            }

            if (entity.hasObjectContainer)
            {
                data.containerCount = entity.objectContainer.currObjectCount;
            }

            // The loot is copied into a new list, so later changes to the entity's loot do not
            // reach the saved record.
            if (entity.hasLootContainer && entity.lootContainer.loot != null)
            {
                data.loot = new List<string>(entity.lootContainer.loot);
            }

            if (entity.hasHeroLevel)
            {
                data.heroLevel = new HeroLevelRecord
                {
                    experience = entity.heroLevel.experience,
                    promotionLevel = entity.heroLevel.promotionLevel,
                    starLevel = entity.heroLevel.starLevel,
                    nextLevelCap = entity.heroLevel.nextLevelCap
                };
            }

            // Each slot is saved as a new GearSlot with its gear id, gear type and slot type.
            if (entity.hasGearHolder && entity.gearHolder.gearSlots != null)
            {
                data.gearSlots = new List<GearSlot>();
                foreach (GearSlot slot in entity.gearHolder.gearSlots)
                {
                    data.gearSlots.Add(new GearSlot { gearId = slot.gearId, gearType = slot.gearType, gearSlotType = slot.gearSlotType });
                }
            }

            if (entity.hasHeroPedestal)
            {
                data.pedestalCharges = entity.heroPedestal.currentCharges;
            }

            if (entity.hasCoinBag)
            {
                data.coinBag = entity.coinBag.heldAmount;
            }

            if (entity.hasTapSequenceAction)
            {
                data.tapSequenceIndex = entity.tapSequenceAction.index;
            }

            if (entity.hasTimedAction)
            {
                data.timedAction = new TimedActionRecord
                {
                    enabled = entity.timedAction.enabled,
                    targetTime = entity.timedAction.targetTime,
                    initTime = entity.timedAction.initTime,
                    loops = entity.timedAction.loops
                };
            }

            if (entity.hasGemChest30Day)
            {
                data.gemChest = new GemChestRecord
                {
                    currentPackValue = entity.gemChest30Day.currentPackValue,
                    dayLeft = entity.gemChest30Day.dayLeft,
                    gemChestState = entity.gemChest30Day.gemChestState
                };
            }

            return data;
        }

        /// <summary>
        /// Writes the saved parts into the entity's components; parts the entity lacks are skipped.
        /// The cell and the view position are the factory's to set.
        /// </summary>
        public void ApplyTo(GameEntity entity)
        {
            // Unlike FromEntity, this checks for the GameObject component first, because the
            // entity comes from the factory.
            if (entity.hasGameObject)
            {
                entity.gameObject.uniqueId = uniqueId;
            }

            // Written on every entity, whatever parts it carries, so a record saved unhealed also
            // clears the flag.
            entity.isEntityIsHealed = healed;

            // Each part below follows the same rule: it is written only when the record holds it
            // and the entity has that component; otherwise the factory's starting value stays.
            if (containerCount.HasValue && entity.hasObjectContainer)
            {
                entity.objectContainer.currObjectCount = containerCount.Value;
            }

            if (loot != null && entity.hasLootContainer)
            {
                // A fresh list, so the entity and this record do not share one loot list.
                entity.lootContainer.loot = new List<string>(loot);
            }

            if (heroLevel != null && entity.hasHeroLevel)
            {
                entity.heroLevel.experience = heroLevel.experience;
                entity.heroLevel.promotionLevel = heroLevel.promotionLevel;
                entity.heroLevel.starLevel = heroLevel.starLevel;
                entity.heroLevel.nextLevelCap = heroLevel.nextLevelCap;
            }

            if (gearSlots != null && entity.hasGearHolder)
            {
                entity.gearHolder.gearSlots = new List<GearSlot>(gearSlots);
            }

            if (pedestalCharges.HasValue && entity.hasHeroPedestal)
            {
                entity.heroPedestal.currentCharges = pedestalCharges.Value;
            }

            // The coin bag is added as a new component, and only when the entity has none yet; an
            // entity that already carries one keeps its own amount.
            if (coinBag.HasValue && !entity.hasCoinBag)
            {
                entity.AddCoinBag(coinBag.Value);
            }

            if (tapSequenceIndex.HasValue && entity.hasTapSequenceAction)
            {
                entity.tapSequenceAction.index = tapSequenceIndex.Value;
            }

            if (timedAction != null && entity.hasTimedAction)
            {
                entity.timedAction.enabled = timedAction.enabled;
                entity.timedAction.targetTime = timedAction.targetTime;
                entity.timedAction.initTime = timedAction.initTime;
                entity.timedAction.loops = timedAction.loops;
            }

            if (gemChest != null && entity.hasGemChest30Day)
            {
                entity.gemChest30Day.currentPackValue = gemChest.currentPackValue;
                entity.gemChest30Day.dayLeft = gemChest.dayLeft;
                entity.gemChest30Day.gemChestState = gemChest.gemChestState;
            }
        }
    }

    /// <summary>
    /// The hero's progress at save time; nextLevelCap is stored with the levels rather than worked
    /// out again on load.
    /// </summary>
    public class HeroLevelRecord
    {
        public float experience;
        public int promotionLevel;
        public int starLevel;
        public int nextLevelCap;
    }

    public class TimedActionRecord
    {
        public bool enabled;
        public float targetTime;
        public float initTime;
        public int loops;
    }

    /// <summary>
    /// A gem chest's state at save time: its current pack value, days left and chest state.
    /// </summary>
    public class GemChestRecord
    {
        public int currentPackValue;
        public int dayLeft;
        public GEM_CHEST_STATE gemChestState;
    }
}
