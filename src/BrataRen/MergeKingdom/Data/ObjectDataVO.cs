/*
 * One kind of world object from object_data: what it is, how it looks, which actions run when it
 * is tapped, dropped, spawned, healed or discovered, and the data its entity's components start
 * from (container, pedestal, hut, gear slots, hero boost, footprint, timers).
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    public class ObjectDataVO
    {
        public string id;
        public GameObjectType objectType;
        public int level;
        public string displayName;
        public string description;
        public string shortDescription;
        public string imagePath;
        public string prefabPath;
        public SpawnType spawnType = SpawnType.ONGROUND;
        public bool excludeFromSave;

        // tap, drag and merge
        public bool canTap;
        public bool canDrag;
        public bool isMergeable;
        public string mergeResultId;
        public int mergeCount;

        // actions by event
        public string actionOnTap;
        public string actionOnDragEnd;
        public string actionOnSpawn;
        public string actionOnHeal;
        public string actionOnDiscovery;
        public string actionOnMerge;
        public string[] tapSequence;

        // timed action: runs timedAction every timedActionTime seconds, timedActionLoops times (-1 endless)
        public string timedAction;
        public float timedActionTime;
        public int timedActionLoops;

        // value and rewards
        public double goldValue;
        public int resourceCount;
        public double gemCost;
        public bool isDiscoverable;
        public int xpOnDiscovery;
        public int xpOnMerge;

        // phoenix spirits
        public float landHealingPower;
        public float moveSpeed;

        // object container (spawners, treasury, chests)
        public string containedObjectId;
        public int containerSize;
        public int containerStartCount;
        public List<ContainerStateVO> containerStates = new List<ContainerStateVO>();
        public List<string> loot;

        // heroes
        public string rootStoneId;
        public string hutHarvesterId;
        public int workActionCapIncrease;
        public bool isHeroPedestal;
        public bool isCrackedPedestal;
        public string pedestalContainedObject;
        public int pedestalTargetCharges;
        public List<GearSlot> gearSlots;

        // gem chest, saga chest
        public int gemChestDays;
        public bool isSagaCampaignChest;

        // boosts it gives heroes (null when none)
        public HeroBoostDataVO heroBoost;

        public FootprintDataVO footprint;
    }

    /// <summary>
    /// A container's look for one state; p is the prefab path (state 0: holds loot, state 1: empty).
    /// </summary>
    public class ContainerStateVO
    {
        public string p;
    }
}
