/*
 * A store product as the framework's store contracts pass it around; nothing in this build reads
 * its members.
 */
namespace BrataRen.MergeKingdom.Data
{
    public class StoreItemData
    {
        public string id;
        public StoreItemType type;
    }
}
