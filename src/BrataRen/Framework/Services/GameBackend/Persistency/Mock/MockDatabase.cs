/*
 * In-memory implementation of the persisted database: every operation works on one private
 * dictionary keyed by namespaced key and calls its callback synchronously before returning.
 * Namespacing follows the same rules as the GameSparks adapter, and the data lasts only as long as
 * the instance.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.Persistency.Mock {
    public class MockDatabase: IPersistedDatabase {

        /// <summary>
        /// Maps "&lt;namespace&gt;_&lt;key&gt;" (or the bare key when no namespace applies) to the
        /// stored value.
        /// </summary>
        private Dictionary<string, string> _db;

        public string Namespace { get; set;}

        public MockDatabase():base() {
            _db = new Dictionary<string, string>();
        }

        public void ClearData(string dataKey, string dataNamespace, Action onSuccess, Action<Framework.Services.GameBackend.GameBackendServiceException> onError) {
            if (_db == null) {
                onError(new GameBackendServiceException("Mock database is not initialized properly."));
                return;
            }

            // Unlike the GameSparks adapter, this removes the entry, so a later GetData reports
            // null; removing an absent key is a no-op and still succeeds.
            _db.Remove(_getNamespacedKey(dataKey, dataNamespace));
            onSuccess();
        }

        public void ClearData(string dataKey, Action onSuccess, Action<Framework.Services.GameBackend.GameBackendServiceException> onError) {
            if (_db == null) {
                onError(new GameBackendServiceException("Mock database is not initialized properly."));
                return;
            }

            _db.Remove(_getNamespacedKey(dataKey));
            onSuccess();
        }

        public void GetData(string dataKey, string dataNamespace, Action<string, string, string> onSuccess, Action<Framework.Services.GameBackend.GameBackendServiceException> onError) {
            if (_db == null) {
                onError(new GameBackendServiceException("Mock database is not initialized properly."));
                return;
            }

            string namespacedKey = _getNamespacedKey(dataKey, dataNamespace);
            // A missing key is not an error: onSuccess receives null as the value.
            if (_db.ContainsKey(namespacedKey)) {
                onSuccess(dataNamespace, dataKey, _db[namespacedKey]);
            }
            else {
                onSuccess(dataNamespace, dataKey, null);
            }
        }

        public void GetData(string dataKey, Action<string, string> onSuccess, Action<Framework.Services.GameBackend.GameBackendServiceException> onError) {
            if (_db == null) {
                onError(new GameBackendServiceException("Mock database is not initialized properly."));
                return;
            }

            string namespacedKey = _getNamespacedKey(dataKey);
            if (_db.ContainsKey(namespacedKey)) {
                onSuccess(dataKey, _db[namespacedKey]);
            }
            else {
                onSuccess(dataKey, null);
            }
        }

        public void SetData(string dataKey, string dataValue, string dataNamespace, Action onSuccess, Action<Framework.Services.GameBackend.GameBackendServiceException> onError) {
            if (_db == null) {
                onError(new GameBackendServiceException("Mock database is not initialized properly."));
                return;
            }

            // Overwrites any existing value; null values are stored as given.
            _db[_getNamespacedKey(dataKey, dataNamespace)] = dataValue;
            onSuccess();
        }

        public void SetData(string dataKey, string dataValue, Action onSuccess, Action<Framework.Services.GameBackend.GameBackendServiceException> onError) {
            if (_db == null) {
                onError(new GameBackendServiceException("Mock database is not initialized properly."));
                return;
            }

            _db[_getNamespacedKey(dataKey)] = dataValue;
            onSuccess();
        }

        public void SyncDataWithFacebookAuth(string accessToken, Action<Dictionary<string, string>> onSuccess, Action<GameBackendServiceException> onError) {
            if (_db == null) {
                onError(new GameBackendServiceException("Mock database is not initialized properly."));
                return;
            }

            // Hands out the live backing dictionary itself, with namespaced keys; accessToken is
            // ignored, and any change the caller makes to it changes the stored data.
            onSuccess(_db);
        }

        /// <summary>
        /// Same prefix rule as the GameSparks adapter: the explicit namespace, else Namespace, else
        /// the bare key.
        /// </summary>
        private string _getNamespacedKey(string dataKey, string dataNamespace = null) {
            if (dataNamespace == null) {
                dataNamespace = Namespace;
            }

            if (dataNamespace != null) {
                dataKey = dataNamespace + "_" + dataKey;
            }

            return dataKey;
        }

    }
}
