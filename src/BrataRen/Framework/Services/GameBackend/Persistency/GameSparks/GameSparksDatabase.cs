/*
 * Stores and fetches per-user string values on the GameSparks backend by sending LogEvent requests
 * (setGameData, getGameData, syncDataWithFacebookAuth) and reporting the outcome through success
 * and error callbacks. Every public operation first checks GS.Authenticated, then resolves the
 * user ID through the service locator, and only then sends. A failure at either step calls onError
 * once and sends nothing. Keys are prefixed with a namespace, either the one passed in or the
 * shared Namespace property, so a read meets a write only when both resolve to the same prefix.
 * ClearData is a write of an empty string, not a removal.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Core;
using BrataRen.Framework.Services.UserService;

namespace BrataRen.Framework.Services.GameBackend.Persistency.GameSparks {
    public class GameSparksDatabase : IPersistedDatabase {

        /// <summary>
        /// Default namespace used when a call passes none; changing it between a write and a read
        /// makes them address different backend keys.
        /// </summary>
        public string Namespace { get; set;}

        public GameSparksDatabase():base() {}

        /// <summary>
        /// Clears by overwriting the value with an empty string through SetData; no delete request
        /// is sent.
        /// </summary>
        public void ClearData(string dataKey, Action onSuccess, Action<GameBackendServiceException> onError) {
            SetData(dataKey, string.Empty, onSuccess, onError);
        }

        /// <summary>
        /// Same as the other overload, but with an explicit namespace; null here falls back to the
        /// Namespace property.
        /// </summary>
        public void ClearData(string dataKey, string dataNamespace, Action onSuccess, Action<GameBackendServiceException> onError) {
            SetData(dataKey, string.Empty, dataNamespace, onSuccess, onError);
        }

        /// <summary>
        /// Reads one value under the default namespace. The lookup in the reply uses the namespaced
        /// key, but onSuccess receives the caller's plain key, e.g. Namespace "save" and key
        /// "coins" sends "save_coins" and reports ("coins", value).
        /// </summary>
        public void GetData(string dataKey, Action<string, string> onSuccess, Action<GameBackendServiceException> onError) {
            if (!GS.Authenticated) {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            // A null ID covers both a service that returned null and an exception while asking it;
            // see _getServogramUserID.
            string servogramUserID = _getServogramUserID();

            if (servogramUserID == null) {
                onError(new GameBackendServiceException("Failed to get data for " + dataKey + ", because Servogram User ID could not be get from the user service."));
                return;
            }

            LogEventRequest request = new LogEventRequest();
            if (request != null) {
                string namespacedDataKey = _getNamespacedKey(dataKey);
                request.SetEventKey("getGameData")
                       .SetEventAttribute("servogramUserID", servogramUserID)
                       .SetEventAttribute("dataKey", namespacedDataKey)
                       .Send((response) => {
                    if (!response.HasErrors) {
                        string value = null;
                        try {
                            // Any exception while walking ScriptData.result.data is caught and
                            // reported through onError, so onSuccess runs only after the read
                            // finished without throwing.
                            value = response.ScriptData.GetGSData("result").GetGSData("data").GetString(namespacedDataKey);
                        }
                        catch (Exception e) {
                            onError(new GameBackendServiceException("Could not read response of GetData. Error details: " + e.Message));
                            return;
                        }
                        onSuccess(dataKey, value);
                    }
                    else {
                        // Backend errors carry the raw error JSON both in the message and as a
                        // separate argument.
                        onError(new GameBackendServiceException("Could not get game data for " + dataKey + ". Error details: " + response.Errors.JSON, response.Errors.JSON));
                    }
                });
            }
            else {
                onError(new GameBackendServiceException("Could not create a new LogEventRequest instance for GetData."));
            }
        }

        /// <summary>
        /// Namespaced variant of GetData: onSuccess gets back the namespace exactly as passed
        /// (possibly null) plus the plain key, which lets one callback tell apart replies for
        /// several namespaces.
        /// </summary>
        public void GetData(string dataKey, string dataNamespace, Action<string, string, string> onSuccess, Action<GameBackendServiceException> onError) {
            if (!GS.Authenticated) {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            string servogramUserID = _getServogramUserID();

            if (servogramUserID == null) {
                onError(new GameBackendServiceException("Failed to get data for " + dataKey + ", because Servogram User ID could not be get from the user service."));
                return;
            }

            LogEventRequest request = new LogEventRequest();
            if (request != null) {
                string namespacedDataKey = _getNamespacedKey(dataKey, dataNamespace);
                request.SetEventKey("getGameData")
                       .SetEventAttribute("servogramUserID", servogramUserID)
                       .SetEventAttribute("dataKey", namespacedDataKey)
                       .Send((response) => {
                    if (!response.HasErrors) {
                        string value = null;
                        try {
                            value = response.ScriptData.GetGSData("result").GetGSData("data").GetString(namespacedDataKey);
                        }
                        catch (Exception e) {
                            onError(new GameBackendServiceException("Could not read response of GetData. Error details: " + e.Message));
                            return;
                        }
                        onSuccess(dataNamespace, dataKey, value);
                    }
                    else {
                        onError(new GameBackendServiceException("Could not get game data for " + namespacedDataKey + ". Error details: " + response.Errors.JSON, response.Errors.JSON));
                    }
                });
            }
            else {
                onError(new GameBackendServiceException("Could not create a new LogEventRequest instance for GetData."));
            }
        }

        /// <summary>
        /// Core write that the other SetData overload and both ClearData overloads funnel into.
        /// </summary>
        public void SetData(string dataKey, string dataValue, string dataNamespace, Action onSuccess, Action<GameBackendServiceException> onError) {
            // Namespacing happens before the checks, so every error message here names the
            // prefixed key, e.g. "save_coins" rather than "coins".
            dataKey = _getNamespacedKey(dataKey, dataNamespace);
            if (!GS.Authenticated) {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            string servogramUserID = _getServogramUserID();

            if (servogramUserID == null) {
                onError(new GameBackendServiceException("Failed to set data for " + dataKey + ", because Servogram User ID could not be get from the user service."));
                return;
            }

            LogEventRequest request = new LogEventRequest();
            if (request != null) {
                request.SetEventKey("setGameData")
                       .SetEventAttribute("servogramUserID", servogramUserID)
                       .SetEventAttribute("dataKey", dataKey)
                       .SetEventAttribute("dataValue", dataValue)
                       .Send((response) => {
                    // Success carries no data; onSuccess only signals that the backend accepted
                    // the write.
                    if (!response.HasErrors) {
                        onSuccess();
                    }
                    else {
                        onError(new GameBackendServiceException("Could not set game data for " + dataKey + ". Error details: " + response.Errors.JSON, response.Errors.JSON));
                    }
                });
            }
            else {
                onError(new GameBackendServiceException("Could not create a new LogEventRequest instance for SetData."));
            }
        }

        public void SetData(string dataKey, string dataValue, Action onSuccess, Action<GameBackendServiceException> onError) {
            // Passing null makes _getNamespacedKey fall back to the Namespace property.
            SetData(dataKey, dataValue, null, onSuccess, onError);
        }

        /// <summary>
        /// Asks the backend to sync data using a Facebook access token and returns every entry
        /// found under result.data as a string-to-string dictionary; keys arrive exactly as the
        /// backend sends them, with no namespace stripped.
        /// </summary>
        public void SyncDataWithFacebookAuth(string accessToken, Action<Dictionary<string, string>> onSuccess, Action<GameBackendServiceException> onError) {
            if (!GS.Authenticated) {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            string servogramUserID = _getServogramUserID();

            if (servogramUserID == null) {
                onError(new GameBackendServiceException("Failed to sync data using Facebook Authentication, because Servogram User ID could not be get from the user service."));
                return;
            }

            LogEventRequest request = new LogEventRequest();
            if (request != null) {
                request.SetEventKey("syncDataWithFacebookAuth")
                       .SetEventAttribute("servogramUserID", servogramUserID)
                       .SetEventAttribute("accessToken", accessToken)
                       .Send((response) => {
                    if (!response.HasErrors) {
                        Dictionary<string, string> results = new Dictionary<string, string>();
                        try {
                            foreach (KeyValuePair<string, object> data in response.ScriptData.GetGSData("result").GetGSData("data").BaseData) {
                                // Each value is turned into text with ToString; a null value
                                // throws here, and the whole sync is then reported as a parse
                                // error instead of returning partial results.
                                results[data.Key] = data.Value.ToString();
                            }
                        }
                        catch (Exception e) {
                            GameBackendService.Log("Could not parse response data. Error details: " + e.Message);
                            onError(new GameBackendServiceException("Could not parse response data. Error details: " + e.Message));
                            return;
                        }
                        onSuccess(results);
                    }
                    else {
                        onError(new GameBackendServiceException("Could not sync game data using Facebook Authentication. Error details: " + response.Errors.JSON, response.Errors.JSON));
                    }
                });
            }
            else {
                onError(new GameBackendServiceException("Could not create a new LogEventRequest instance for SyncDataWithFacebookAuth."));
            }
        }

        /// <summary>
        /// Looks up the user service and asks it for the ID; any exception along the way is logged
        /// and turned into a null return, which every caller treats as a failure.
        /// </summary>
        private string _getServogramUserID() {
            string servogramUserID = null;
            try {
                IUserService userService = ServiceLocator.Instance.GetService<IUserService>();
                servogramUserID = userService.GetUserID();
            }
            catch (Exception e) {
                GameBackendService.Log("Could not get the Servogram User ID from the UserService. Error details: " + e.Message);
            }
            return servogramUserID;
        }

        /// <summary>
        /// Prefixes the key with "&lt;namespace&gt;_". The explicit namespace wins over the
        /// Namespace property, and with both null the key is returned unchanged. Examples:
        /// ("coins", "ev") gives "ev_coins"; ("coins", null) with Namespace "save" gives
        /// "save_coins"; with Namespace null too it gives "coins".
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
