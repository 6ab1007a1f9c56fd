/*
 * Read side of a key-value store: typed getters and an indexer, each given a default value to
 * return for missing keys.
 */
namespace BrataRen.Framework.Services.Database
{
    public interface IRDataStore
    {
        object this[object key, object defaultValue] { get; }

        bool HasKey(object key);
        float GetFloat(object key, float def);
        long GetLong(object key, long def);
        int GetInt(object key, int def);
        string GetString(object key, string def);
        bool GetBool(object key, bool def);
    }
}
