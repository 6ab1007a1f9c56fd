/*
 * Gear and crafting data: a hero's gear slot, each gear item's data, a crafting recipe, and the
 * resource lines the crafting panels show.
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    /// <summary>
    /// One slot of a hero: which gear type it takes, its place (weapon, body, accessory) and the gear
    /// it holds (null when empty).
    /// </summary>
    public class GearSlot
    {
        public string gearId;
        public CraftingType gearType;
        public GearSlotType gearSlotType;
    }

    public class GearProperty
    {
        public GearPropertyType type;
        public float value;
    }

    public class GearData
    {
        public string gearId;
        public CraftingType type;
        public int minHeroLevel;
        public int gearPower;
        public string onEquipAudioClipId;
        public List<GearProperty> properties = new List<GearProperty>();
    }

    /// <summary>
    /// A crafting recipe for the object id (or outputObjectId when set): the items it consumes,
    /// the resources and gold it costs, and the discoveries it waits for. imagePath, itemState and
    /// gearScore are filled for the panel.
    /// </summary>
    public class CraftingData
    {
        public string id;
        public string outputObjectId;
        public CraftingCategory category;
        public CraftingType type;
        public bool isTutorialItem;
        public List<string> craftingItem = new List<string>();
        public List<GameObjectType> requiredResource = new List<GameObjectType>();
        public List<int> resourceCost = new List<int>();
        public double goldCost;
        public float craftTime;
        public List<string> discoveryPreReqs = new List<string>();

        public string imagePath;
        public string itemState;
        public string gearScore;
    }

    /// <summary>
    /// One resource line of a recipe; missing is how many the player lacks.
    /// </summary>
    public class CraftingResourceData
    {
        public string id;
        public string imagePath;
        public string itemCount;
        public string itemState;
        public bool isFromKnight;
        public string isFromKnightImagePath;
        public int missing;
    }

    /// <summary>
    /// An item a recipe object asks for, and how many it holds so far.
    /// </summary>
    public class Ingredient
    {
        public string id;
        public int amount;
        public int currentAmount;
    }
}
