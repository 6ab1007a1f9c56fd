/*
 * One shop entry from shop_data: the object it gives, its price in gold or gems, the kingdom level
 * that unlocks it, and for timed items the slot, pick weight and stack range. The fields after
 * costAmount are filled for the panel.
 */
using System;
using BrataRen.MergeKingdom.Helpers;

namespace BrataRen.MergeKingdom.Data
{
    public class ShopItemDataVO : ICloneable
    {
        public const string CURRENCY_GOLD = "gold";
        public const string CURRENCY_GEM = "gem";

        public string id;
        public ShopItemCategory shopCategory;
        public string objectToSpawn;
        public string purchaseActionId;
        public string currencyType = CURRENCY_GOLD;
        public string currencyIcon;
        public double costAmount;
        public int castleLevelUnlock;
        public bool requiresDiscovery;
        public int timedSlotNum;
        public float weight;
        public ValueRange stackValueRange = new ValueRange();
        public string abTestVariant;

        public string imagePath;
        public string itemState;
        public string remainingText;
        public int timedItemRemaining;
        public int slotNum;

        public object Clone()
        {
            ShopItemDataVO clone = (ShopItemDataVO)MemberwiseClone();
            clone.stackValueRange = new ValueRange { min = stackValueRange.min, max = stackValueRange.max };
            return clone;
        }

        /// <summary>
        /// An item without an abTestVariant is shown to everyone; one with it only while the
        /// player's data folder key is that variant.
        /// </summary>
        public bool IsInABTest()
        {
            if (string.IsNullOrEmpty(abTestVariant))
            {
                return true;
            }

            return abTestVariant == ABTestHelpers.GetABTestVariantDataKey();
        }
    }

    public class ValueRange
    {
        public int min;
        public int max;
    }
}
