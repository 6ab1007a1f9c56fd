/*
 * Write side of a key-value store: typed setters with an optional flush flag, removal, clearing,
 * key listing and an explicit PersistData call. The indexer is set-only, so reads go through the
 * separate read interface.
 */
namespace BrataRen.Framework.Services.Database
{
    public interface IWDataStore
    {
        object this[object key] { set; }

        void SetFloat(object key, float valueToSet, bool flush = false);
        void SetLong(object key, long valueToSet, bool flush = false);
        void SetInt(object key, int valueToSet, bool flush = false);
        void SetString(object key, string valueToSet, bool flush = false);
        void SetBool(object key, bool valueToSet, bool flush = false);

        void Remove(object key);
        void DeleteAll();
        object[] GetKeys();
        void PersistData();
    }
}
