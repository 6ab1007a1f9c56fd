/*
 * The game's Entitas components: plain data holders that Entitas.Entity stores by index (see
 * GameComponentsLookup). Field names are those the entity's Add and Replace methods assign. Flag
 * components carry no data: only their presence on an entity counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Entitas;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.States;

namespace BrataRen.MergeKingdom.Components
{
    public class BattleKnightComponent : IComponent
    {
        public string homeObjectId;
        public long hutUniqueId;
        public Entity target;
        public float moveSpeed;
    }

    public class CloudComponent : IComponent
    {
        public int castleLevel;
        public int row;
        public int col;
        public bool isVisible;
        public Cell coveredCell;
    }

    public class CoinBagComponent : IComponent
    {
        public double heldAmount;
    }

    public class DirtyCloudComponent : IComponent
    {
    }

    public class DirtyObjectComponent : IComponent
    {
    }

    public class DirtyTweenComponent : IComponent
    {
    }

    public class DungeonBossComponent : IComponent
    {
    }

    public class DungeonCampaign : IComponent
    {
    }

    public class DupeComponent : IComponent
    {
        public string dupedObjectId;
        public int dupePrice;
    }

    public class EntityIsHealedComponent : IComponent
    {
    }

    public class ExpansionPieceComponent : IComponent
    {
    }

    public class FloatingComponent : IComponent
    {
        public float moveSpeed;
        public float lifeTime;
        public bool canTap;
    }

    public class FootprintComponent : IComponent
    {
        public FootprintDataVO footprint;
        public Entity currOverride;

        /// <summary>
        /// The footprint under the name newer readers use.
        /// </summary>
        public FootprintDataVO data { get { return footprint; } }
    }

    public class GameObjectComponent : IComponent
    {
        public string id;
        public bool isMergeable;
        public bool canDrag;
        public long uniqueId;
        public int level;
        public GameObjectType type;
        public bool excludeFromSave;
    }

    public class GearComponent : IComponent
    {
        public string id;
    }

    /// <summary>
    /// A hero's gear slots; each slot takes gear of one crafting type and holds at most one gear id.
    /// </summary>
    public class GearHolderComponent : IComponent
    {
        public List<GearSlot> gearSlots;

        /// <summary>
        /// Ids of the gear in the slots, in slot order, empty slots skipped. With ignoreExtraSlots
        /// only the first slots, one per gear slot type (weapon, body, accessory), count.
        /// </summary>
        public List<string> GetAllGearsId(bool ignoreExtraSlots)
        {
            var gearIds = new List<string>();
            int slotCount = ignoreExtraSlots ? Math.Min(gearSlots.Count, Enum.GetValues(typeof(GearSlotType)).Length) : gearSlots.Count;
            for (int i = 0; i < slotCount; i++)
            {
                if (!string.IsNullOrEmpty(gearSlots[i].gearId))
                    gearIds.Add(gearSlots[i].gearId);
            }
            return gearIds;
        }

        public bool HasGear(string gearId)
        {
            return gearSlots.Exists(slot => slot.gearId == gearId);
        }

        /// <summary>
        /// Empties the slot of that type and returns the gear id it held, or null when it held none.
        /// </summary>
        public string RemoveGear(CraftingType type)
        {
            GearSlot slot = gearSlots.Find(s => s.gearType == type && !string.IsNullOrEmpty(s.gearId));
            if (slot == null)
                return null;
            string removedId = slot.gearId;
            slot.gearId = null;
            return removedId;
        }

        /// <summary>
        /// True when a slot of that type is empty.
        /// </summary>
        public bool CanEquip(CraftingType type)
        {
            return gearSlots.Exists(slot => slot.gearType == type && string.IsNullOrEmpty(slot.gearId));
        }

        /// <summary>
        /// Puts the gear into the first empty slot of its type, or else replaces the gear in the
        /// first slot of its type. Returns the replaced gear id (null when none was replaced or the
        /// hero has no slot of that type).
        /// </summary>
        public string AddOrReplaceGear(string gearId, CraftingType type)
        {
            GearSlot slot = gearSlots.Find(s => s.gearType == type && string.IsNullOrEmpty(s.gearId))
                ?? gearSlots.Find(s => s.gearType == type);
            if (slot == null)
                return null;
            string replacedId = string.IsNullOrEmpty(slot.gearId) ? null : slot.gearId;
            slot.gearId = gearId;
            return replacedId;
        }
    }

    public class GemChest30DayComponent : IComponent
    {
        public int currentPackValue;
        public int dayLeft;
        public GEM_CHEST_STATE gemChestState;
    }

    public class GridComponent : IComponent
    {
        public Cell cell;
    }

    public class HarvestableComponent : IComponent
    {
        public float harvestTime;
        public int maxWorkingHarvester;
        public int harvestCharges;
    }

    public class HarvesterComponent : IComponent
    {
        public string homeObjectId;
        public long hutUniqueId;
        public Entity target;
        public float idleTime;
        public float moveSpeed;
        public float harvestSpeed;
        public float harvestRemainingTime;
    }

    /// <summary>
    /// Keeps index 22; its hero controller belonged to the old slot battle, which is not built.
    /// </summary>
    public class HeroControllerComponent : IComponent
    {
    }

    public class HeroLevelComponent : IComponent
    {
        public float experience;
        public int promotionLevel;
        public int starLevel;
        public int nextLevelCap;
    }

    public class HeroPedestalComponent : IComponent
    {
        public string containedObject;
        public int currentCharges;
        public int targetCharges;

        public bool HasReachedMax()
        {
            return currentCharges >= targetCharges;
        }
    }

    public class HeroQuestBuildingComponent : IComponent
    {
    }

    public class HutComponent : IComponent
    {
        public int workActionCapIncrease;
        public string harvestersId;
    }

    public class KnightComponent : IComponent
    {
        public string homeObjectId;
        public long hutUniqueId;
        public Entity target;
        public float moveSpeed;
    }

    public class LootContainer : IComponent
    {
        public List<string> loot;
    }

    public class MissionComponent : IComponent
    {
        public string id;
        public MissionState currentState;
        public MissionType missionType;
        public float cooldownTime;
        public int currentGoalCount;
        public float progressDuration;
    }

    public class ObjectContainerComponent : IComponent
    {
        public string containedObjectId;
        public int maxSize;
        public int currObjectCount;

        public bool IsFull()
        {
            return currObjectCount >= maxSize;
        }
    }

    public class PathFinderComponent : IComponent
    {
        public Cell targetCell;
        public Vector3 targetPos;
    }

    public class PhoenixComponent : IComponent
    {
        public float moveSpeed;
        public float healingPower;
        public float leftoverHealingPower;
        public Cell healingCell;
    }

    public class PositionComponent : IComponent
    {
        public Vector3 position;
    }

    public class QuestActor : IComponent
    {
        public Entity currQuestEntity;
    }

    public class QuestComponent : IComponent
    {
        public QuestState questState;
        public string currQuestId;
        public float totalTime;
        public float remainingTime;
        public Entity owner;
        public float coolDownTime;
        public List<long> currActors;
    }

    public class RecipeComponent : IComponent
    {
        public List<Ingredient> ingredients;
        public RecipeState currentState;
        public float cooldown;
    }

    public class RegionMemberComponent : IComponent
    {
        public string id;
        public string name;
        public bool online;
        public int trophiesReward;
        public float protectionTime;
        public bool isOwner;
        public int slot;
        public int leaderboardRank;
    }

    public class ShowUnselectSpeedUpHUD : IComponent
    {
    }

    public class StateComponent : IComponent
    {
        public StateMachine stateMachine;
    }

    public class TapSequenceActionComponent : IComponent
    {
        public string[] actions;
        public int index;
    }

    public class TimedActionComponent : IComponent
    {
        public bool enabled;
        public float targetTime;
        public float initTime;
        public int loops;
    }

    public class TimedChestComponent : IComponent
    {
    }

    /// <summary>
    /// A move from startPosition to targetPosition over duration seconds; currDuration counts the
    /// time spent so far and isDirty marks a move still to run. The system that advances it calls
    /// onComplete once at the end and clears it.
    /// </summary>
    public class TweenComponent : IComponent
    {
        public Vector3 startPosition;
        public Vector3 targetPosition;
        public Easing.Functions easeType;
        public bool isDirty;
        public float currDuration;
        public float duration;
        public Action onComplete;

        public void TweenToPosition(Vector3 start, Vector3 end, float duration, Easing.Functions easeType, Action onComplete)
        {
            startPosition = start;
            targetPosition = end;
            this.duration = duration;
            this.easeType = easeType;
            this.onComplete = onComplete;
            currDuration = 0f;
            isDirty = true;
        }
    }

    public class ViewComponent : IComponent
    {
        public GameObject view;
        public List<SpriteRenderer> renderers;
    }
}
