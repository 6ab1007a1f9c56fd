/*
 * Carries the store data for one consumable item, in a public field.
 */
using BrataRen.MergeKingdom.Data;

namespace BrataRen.Framework.Services.Store
{
    public class ConsumableItem
    {
        public StoreItemData itemData;
    }
}
