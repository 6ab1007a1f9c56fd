/*
 * Key-value storage service that combines the typed read and write calls with the service
 * lifecycle and listener support. Every write takes an optional flush flag that defaults to false,
 * and every read takes a default value to return when the key is missing.
 */
using BrataRen.Framework.Core.EventSystem;

namespace BrataRen.Framework.Services.Database
{
    public interface IPersistencyService : IService, IListenable<object>
    {
        void SetFloat(object key, float valueToSet, bool flush = false);
        void SetLong(object key, long valueToSet, bool flush = false);
        void SetInt(object key, int valueToSet, bool flush = false);
        void SetString(object key, string valueToSet, bool flush = false);
        void SetBool(object key, bool valueToSet, bool flush = false);

        void Remove(object key);
        void DeleteAll();
        object[] GetKeys();
        void PersistData();

        bool HasKey(object key);
        float GetFloat(object key, float def);
        long GetLong(object key, long def);
        int GetInt(object key, int def);
        string GetString(object key, string def);
        bool GetBool(object key, bool def);
    }
}
