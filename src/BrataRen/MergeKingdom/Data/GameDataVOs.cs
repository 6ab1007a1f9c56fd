/*
 * The other game data entries: loot tables and pools, kingdom levels, missions, quests and hero
 * quests, tiles, knowledge levels, journal chains, element properties, and the records the
 * social panels show.
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    /// <summary>
    /// A loot table: count[i] objects of item[i]; weight is its chance inside a pool.
    /// </summary>
    public class LootDataVO
    {
        public string id;
        public List<string> item = new List<string>();
        public List<int> count = new List<int>();
        public float weight = 1f;
    }

    /// <summary>
    /// A set of loot tables; one is picked by their weights.
    /// </summary>
    public class LootPoolVO
    {
        public string id;
        public List<string> lootIds = new List<string>();
    }

    /// <summary>
    /// A kingdom level: experience is the total needed to reach it; actionId runs on reaching it.
    /// </summary>
    public class LevelDataVO
    {
        public int level;
        public int experience;
        public string actionId;
        public string audioActionId;
        public List<string> levelUpDetails = new List<string>();
        public List<string> levelUpImagePaths = new List<string>();
        public int maxFeatherQuantity;
        public double maxSoftCurrency;
    }

    public class MissionDataVO
    {
        public string id;
        public string title;
        public string description;
        public MissionType missionType;
        public string targetId;
        public GameObjectType targetType;
        public int goalCount;
        public float cooldownTime;
        public string rewardActionId;
        public string rewardLootId;
        public string activeIconPath;
        public string completeIconPath;
        public string inactiveIconPath;
        public string newIconPath;
    }

    public class QuestDataVO
    {
        public string id;
        public string displayName;
        public string description;
        public int level;
        public float power;
        public float duration;
        public float coolDown;
        public string lootId;
    }

    /// <summary>
    /// A hero quest: slotType names the affinity each hero slot asks for ("none" takes any hero).
    /// </summary>
    public class HeroQuest
    {
        public string id;
        public string displayName;
        public string affinity = "none";
        public List<string> slotType = new List<string>();
        public float duration;
        public float requiredPower;
        public string lootId;
    }

    /// <summary>
    /// A hero line of the hero quest panel.
    /// </summary>
    public class HeroQuestHeroListData
    {
        public string id;
        public GameObjectType type;
        public string imagePath;
        public long uniqueId;
        public float heroPower;
        public string affinityPath;
        public string state;
        public bool isPedestal;
        public string stoneAmount;
        public float stoneNormal;
    }

    /// <summary>
    /// A land tile type and the effect shown when it heals.
    /// </summary>
    public class TileDataVO
    {
        public int typeId;
        public string healEffectPath;
    }

    /// <summary>
    /// A level of the vial of knowledge: the knowledge needed to complete it.
    /// </summary>
    public class KnowledgeLevelData
    {
        public int level;
        public int knowledgeRequired;
        public string displayName;
        public string description;
    }

    /// <summary>
    /// A journal chain: the objects it groups, in order.
    /// </summary>
    public class DiscoveryChain
    {
        public string id;
        public string displayName;
        public string longDescription;
        public string previewImage;
        public List<string> elementsId = new List<string>();
    }

    /// <summary>
    /// Property lines the selection popup shows for an object.
    /// </summary>
    public class ElementUIProperty
    {
        public string id;
        public List<string> propertyIcon = new List<string>();
        public List<string> propertyImage = new List<string>();
        public List<string> propertyQuantity = new List<string>();
    }

    public class InboxMessageData
    {
        public string id;
        public string title;
        public string message;
        public long timestamp;
    }

    /// <summary>
    /// A region member shown on the attack panel.
    /// </summary>
    public class MemberDetails
    {
        public string id;
        public string name;
        public int trophiesReward;
        public float protectionTime;
        public int defence;
    }
}
