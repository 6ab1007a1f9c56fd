/*
 * Keeps a local in-memory copy of every value, bucketed by runtime value type and then by key, and
 * repeats each write on a list of back-end stores. Typed setters and the object indexer update the
 * local bucket, write to every back-end, then pass key and value to FireListeners. All reads are
 * answered from the local copy only. SyncDatabases first pushes the local copy to every back-end
 * and persists each one, then pulls every back-end key back in through the indexer. Awake,
 * Destroy, and adding or removing a back-end all run that sync.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// This class allows for multiple intertwined storage mechanisms to be used simultaneously.
    /// </summary>
    public class MultiBackendDatabase : IProvider, IDataStore, IPersistencyService
    {
        // Lookup table for local copies (in dicts as certain properties may be nice-to-access later, like key name [for debugging])...
        private Dictionary<System.Type, Dictionary<object, object>> _localDB;

        // Storage DBs to write & read data to/from...
         private List<IDataStore> _backEnds;

        #region Broadcaster
        private EventBroadcaster<object> _broadcaster = new EventBroadcaster<object>();
        #endregion

        /// <summary>
        /// The five primitive buckets are created up front because the typed setters and getters
        /// index them directly, without CheckType. Back-ends keep the array's order, and duplicates
        /// in the array are not filtered out, unlike in AddDatabase.
        /// </summary>
        public MultiBackendDatabase(IDataStore[] backEndDBs)
        {
            _localDB = new Dictionary<System.Type, Dictionary<object, object>>();
            _localDB[typeof(int)] = new Dictionary<object, object>();
            _localDB[typeof(long)] = new Dictionary<object, object>();
            _localDB[typeof(float)] = new Dictionary<object, object>();
            _localDB[typeof(string)] = new Dictionary<object, object>();
            _localDB[typeof(bool)] = new Dictionary<object, object>();

            _backEnds = new List<IDataStore>();
            _backEnds.AddRange(backEndDBs);
        }

        #region Database Operations

        public void AddDatabase(IDataStore toAdd)
        {
            // A store already in the list is ignored and no sync runs. Otherwise the sync pushes
            // every local value into the new store and pulls its keys into the local copy.
            if (!_backEnds.Contains(toAdd))
            {
                _backEnds.Add(toAdd);
                SyncDatabases();
            }
        }

        public void RemoveDatabase(IDataStore toRemove)
        {
            // A removal also runs a full sync, which pushes the local data into the remaining
            // stores and persists them again.
            if (_backEnds.Contains(toRemove))
            {
                _backEnds.Remove(toRemove);
                SyncDatabases();
            }
        }

        public void SyncDatabases()
        {
            UnityEngine.Debug.Log("[MultiBackendDatabase] Syncing databases!");
            // Local values are pushed first and win: for a key held both locally and in a
            // back-end, the back-end copy is overwritten before the pull reads it. The pull then
            // brings in keys that only the back-ends hold. Each pulled key goes through the
            // indexer, so it is written again to every back-end and fires listeners; two back-ends
            // with three keys each mean six indexer writes.
            LocalToForeignSync(true);
            ForeignToLocalSync();
        }

        // Syncs the local copy of the data as the most up-to-date, used when pushing to external storage mechanisms
        private void LocalToForeignSync(bool flush = false)
        {
            // Primitive buckets are re-read through the typed getters, so a value that fails to
            // parse is pushed as 0, false or an empty string. Other types go through the back-end
            // indexer unchanged. When flush is set, each back-end is persisted once, after all its
            // keys have been written.
            if (_localDB.Count > 0)
            {
                foreach (IDataStore backEnd in _backEnds)
                {
                    // Saves to back-end...
                    foreach (System.Type type in _localDB.Keys)
                    {
                        foreach (object key in _localDB[type].Keys)
                        {
                            if (type == typeof(int))
                                backEnd.SetInt(key, GetInt(key, 0));
                            else if (type == typeof(float))
                                backEnd.SetFloat(key, GetFloat(key, 0), false);
                            else if (type == typeof(long))
                                backEnd.SetLong(key, GetLong(key, 0), false);
                            else if (type == typeof(bool))
                                backEnd.SetBool(key, GetBool(key, false), false);
                            else if (type == typeof(string))
                                backEnd.SetString(key, GetString(key, string.Empty), false);
                            else
                                backEnd[key] = _localDB[type][key];
                        }
                    }
                    if (flush)
                    {
                        backEnd.PersistData();
                    }
                }
            }
        }

        private void ForeignToLocalSync()
        {
            foreach (IDataStore toQuery in _backEnds)
            {
                // Null values are skipped, so a missing value never replaces local data and the
                // indexer setter, which needs a type to pick a bucket, never sees null.
                object[] keysInStore = toQuery.GetKeys();
                foreach (object key in keysInStore)
                {
                    // Only assign if use cares...
                    if (toQuery[key, null] != null)
                        this[key] = toQuery[key, null];
                }
            }
        }

        #endregion

        #region Impl

        private void CheckType(System.Type typeToCheck)
        {
            // If our storage mechanism doesn't have an entry for this type - we need to add one!
            if (!_localDB.ContainsKey(typeToCheck))
            {
                _localDB.Add(typeToCheck, new Dictionary<object, object>());
            }
        }

        /// <summary>
        /// Returns the first bucket that holds the key, or null if none does. Typed setters don't
        /// remove a key from other buckets. So after SetInt("a", 1) and SetString("a", "x") both
        /// buckets hold "a", and the winner depends on dictionary enumeration order.
        /// </summary>
        private System.Type GetTypeForKey(object key)
        {
            foreach (System.Type t in _localDB.Keys)
            {
                if (_localDB[t].ContainsKey(key))
                    return t;
            }
            return null;
        }

        #endregion

        #region IProvider

        public void Awake()
        {
            // Make sure our databases are synced (the local DB always holds the most up-to-date data)
            SyncDatabases();
        }

        public void Start()
        {
            UnityEngine.Debug.Log("[MultiBackendDatabase] Databases set up and ready!");
        }

        // Make sure our data is written & persisted appropriately
        public void Destroy()
        {
            SyncDatabases();
        }

        #endregion

        #region IWDatastore

        public void SetFloat(object key, float valueToSet, bool flush = false)
        {
            // Only the float bucket is written; a copy of the same key in another bucket stays.
            // The other typed setters follow this same pattern and pass the same flush flag to
            // every back-end.
            _localDB[typeof(float)][key] = valueToSet;
            foreach (IDataStore backEnd in _backEnds)
                backEnd.SetFloat(key, valueToSet, flush);
            this.FireListeners(key, valueToSet);
        }

        public void SetLong(object key, long valueToSet, bool flush = false)
        {
            _localDB[typeof(long)][key] = valueToSet;
            foreach (IDataStore backEnd in _backEnds)
                backEnd.SetLong(key, valueToSet, flush);
            this.FireListeners(key, valueToSet);
        }

        public void SetInt(object key, int valueToSet, bool flush = false)
        {
            _localDB[typeof(int)][key] = valueToSet;
            foreach (IDataStore backEnd in _backEnds)
                backEnd.SetInt(key, valueToSet, flush);
            this.FireListeners(key, valueToSet);
        }

        public void SetString(object key, string valueToSet, bool flush = false)
        {
            _localDB[typeof(string)][key] = valueToSet;
            foreach (IDataStore backEnd in _backEnds)
                backEnd.SetString(key, valueToSet, flush);
            this.FireListeners(key, valueToSet);
        }

        public void SetBool(object key, bool valueToSet, bool flush = false)
        {
            _localDB[typeof(bool)][key] = valueToSet;
            foreach (IDataStore backEnd in _backEnds)
                backEnd.SetBool(key, valueToSet, flush);
            this.FireListeners(key, valueToSet);
        }

        public void Remove(object key)
        {
            // The key is cleared from every bucket and every back-end; unlike the setters, this
            // notifies no listeners.
            foreach (Dictionary<object, object> typedDB in _localDB.Values)
                typedDB.Remove(key);
            foreach (IDataStore backEnd in _backEnds)
            {
                backEnd.Remove(key);
            }
        }

        public object this[object key]
        {
            // setter
            set
            {
                // The bucket is picked by the runtime type: a boxed long goes to the long bucket,
                // and any non-primitive type gets a new bucket through CheckType. A null value has
                // no type and throws here.
                System.Type t = value.GetType();

                // If our storage mechanism doesn't have an entry for this type - we need to add one!
                CheckType(t);
                
                _localDB[t][key] = value;
                foreach (IDataStore backEnd in _backEnds)
                    backEnd[key] = value;

                this.FireListeners(key, value);
            }
        }

        public object[] GetKeys()
        {
            // A key held in several buckets is listed once per bucket, so the result can contain
            // duplicates.
            int numKeys = 0;
            List<object> keyHolder = new List<object>();
            foreach (System.Type type in _localDB.Keys)
            {
                numKeys += _localDB[type].Keys.Count;
                keyHolder.AddRange(_localDB[type].Keys);
            }
            object[] keys = new object[numKeys];
            keyHolder.CopyTo(keys, 0);
            return keys;
        }

        /// <summary>
        /// Only the back-ends are persisted; the local copy is memory only and is refilled from
        /// them by ForeignToLocalSync.
        /// </summary>
        public void PersistData()
        {
            // Persist all keys in all back-ends...
            foreach (IDataStore backEnd in _backEnds)
            {
                backEnd.PersistData();
            }
        }

        public void DeleteAll()
        {
            // Resets to the five empty primitive buckets, which also drops any buckets made by
            // CheckType, before clearing every back-end.
            _localDB.Clear();
            _localDB[typeof(int)] = new Dictionary<object, object>();
            _localDB[typeof(long)] = new Dictionary<object, object>();
            _localDB[typeof(float)] = new Dictionary<object, object>();
            _localDB[typeof(string)] = new Dictionary<object, object>();
            _localDB[typeof(bool)] = new Dictionary<object, object>();

            foreach (IDataStore backEnd in _backEnds)
            {
                backEnd.DeleteAll();
            }
        }

        #endregion

        #region IRDatastore

        /// <summary>
        /// All in one getter/setter for values, optimized for one-liners and value retrieval (note that you can't send
        /// null for the 2nd argument if getting the value, as there's no type for this operation to get the value from).
        /// </summary>
        public object this[object key, object defaultValue]
        {
            get
            {
                // Returns the stored object unconverted. The default, which may be null here, is
                // returned only when no bucket holds the key.
                System.Type keyType = GetTypeForKey(key);
                return keyType != null ? _localDB[keyType][key] : defaultValue;
            }
        }

        public bool HasKey(object key)
        {
            System.Type keyType = GetTypeForKey(key);
            return keyType != null ? _localDB[keyType].ContainsKey(key) : false;
        }

        public float GetFloat(object key, float def)
        {
            try
            {
                // The stored object is round-tripped through ToString and Parse. A missing key
                // (KeyNotFoundException) or unparseable text is caught and yields def. GetLong,
                // GetInt and GetBool work the same way, and bool.Parse accepts true or false in
                // any letter case.
                return float.Parse(_localDB[typeof(float)][key].ToString());
            }
            catch
            {
                return def;
            }
        }

        public long GetLong(object key, long def)
        {
            try
            {
                return (long.Parse(_localDB[typeof(long)][key].ToString()));
            }
            catch
            {
                return def;
            }
        }

        public int GetInt(object key, int def)
        {
            try
            {
                return (int.Parse(_localDB[typeof(int)][key].ToString()));
            }
            catch
            {
                return def;
            }
        }

        public string GetString(object key, string def)
        {
            try
            {
                // A missing key throws KeyNotFoundException, and a null stored by SetString throws
                // in ToString; both yield def.
                return _localDB[typeof(string)][key].ToString();
            }
            catch
            {
                return def;
            }
        }

        public bool GetBool(object key, bool def)
        {
            try
            {
                return bool.Parse(_localDB[typeof(bool)][key].ToString());
            }
            catch
            {
                return def;
            }
        }

        #endregion

        #region Listenable

        public EventBroadcaster<object> Broadcaster
        {
            get
            {
                return _broadcaster;
            }
        }

        #endregion
    }
}
