/*
 * Keeps a remote game configuration and A/B test state in persistent storage. A string-keyed
 * config map is loaded by Initialize, merged with server payloads by HandleGameConfig and
 * HandleABTestRegister, and written back as JSON under one store key. The raw A/B registration
 * response is stored under another key, and request bodies and URLs for the register, notify and
 * status endpoints are built from it and the static fields. userProvider and multiBackendDatabase
 * must be assigned before any other member is used, and Initialize should run before config reads.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using BrataRen.Framework.Services.UserService;
using BrataRen.Framework.Services.Database;

namespace BrataRen.Framework.ConfigABTest
{
    /// <summary>
    /// Shape of the registration response, with field names matching the JSON keys that Newtonsoft
    /// binds to.
    /// </summary>
    class RegisterSuccessResponse
    {
        public string test_key;
        public string variant_key;
        public string test_name;
        public Dictionary<string, object> testData;
        public Variants variants;
    }

    class Variants
    {
        public string key;
        public string device_type;
        public string name;
        /// <summary>
        /// Declared as object, so Newtonsoft leaves nested JSON here as a JToken, which
        /// HandleABTestRegister turns back into text.
        /// </summary>
        public object data;
    }

    internal static class ConfigABTestUtil
    {
        public static IUserService userProvider;
        public static IDataStore multiBackendDatabase;

        public static string configEP = String.Empty;
        public static string abtestEP = String.Empty;
        public static string appVersion = String.Empty;
        public static string appId = String.Empty;
        public static string platformId = String.Empty;
        private static Dictionary<string, object> configDataMap = new Dictionary<string, object>();

        public static string abTestKey = String.Empty;
        private static string abTestVariantKey = String.Empty;

        private const string ABTEST_REGISTER_EP = "/ab/register";
        private const string ABTEST_NOTIFY_EP = "/ab/notifyStatus";
        private const string ABTEST_TEST_EP = "/ab/test/";
        private const string ABTEST_REGISTER_KEY = "abtest_register";
        private const string SAVED_CONFIG_KEY = "saved_config";
        // SDK Version
        private const string SDK_VERSION = "1.1.0";

        /// <summary>
        /// True until a config save has written the saved-config key, which the ConfigData setter,
        /// HandleGameConfig and HandleABTestRegister all do.
        /// </summary>
        public static bool IsFirstRun => !multiBackendDatabase.HasKey(SAVED_CONFIG_KEY);
        /// <summary>
        /// Depends only on whether a registration response is stored; DiscardABTest clears it.
        /// </summary>
        public static bool IsABTesting => multiBackendDatabase.HasKey(ABTEST_REGISTER_KEY);
        
        /// <summary>
        /// Plain concatenation with no separator added: a configEP of "X/" and an appVersion of "Y"
        /// yield "X/Y".
        /// </summary>
        public static string ConfigEP => configEP+appVersion;

        public static void DiscardABTest() => multiBackendDatabase.Remove(ABTEST_REGISTER_KEY);

        public static string GetABTestRegisterEP() => abtestEP + ABTEST_REGISTER_EP;

        public static string GetABTestNotifyEP() => abtestEP + ABTEST_NOTIFY_EP;

        public static string GetABTestKey()
        {
            // Caches the key after the first read. If nothing is stored, the "{}" default
            // deserializes with a null test_key, so the cache stays empty and the store is read
            // again on the next call.
            if (string.IsNullOrEmpty(abTestKey)) {
                var jsonString = multiBackendDatabase.GetString(ABTEST_REGISTER_KEY, "{}");
                abTestKey = Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterSuccessResponse>(jsonString).test_key;
            }
            return abTestKey;
        }

        public static string GetABTestVariantKey()
        {
            if (string.IsNullOrEmpty(abTestVariantKey)) {
                var jsonString = multiBackendDatabase.GetString(ABTEST_REGISTER_KEY, "{}");
                RegisterSuccessResponse response = Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterSuccessResponse>(jsonString);
                abTestVariantKey = response.variants.key;
            }
            return abTestVariantKey;
        }

        public static void Initialize() {
            if (multiBackendDatabase.HasKey(SAVED_CONFIG_KEY)) {
                Debug.Log("Loading saved configuration");
                string json = multiBackendDatabase.GetString(SAVED_CONFIG_KEY, "{}");
                configDataMap = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            }
            else {
                Debug.Log("FIRST RUN | There is no saved configuration, loading the default one");
                configDataMap = new Dictionary<string, object>();
            }     
        }

        /// <summary>
        /// The setter replaces the whole map and persists it immediately. The getter returns the
        /// live map, so in-place edits reach storage only on the next save.
        /// </summary>
        public static Dictionary<string, object> ConfigData {
            get {
                return configDataMap;
            }
            set {
                configDataMap = value;
                multiBackendDatabase.SetString (SAVED_CONFIG_KEY, Newtonsoft.Json.JsonConvert.SerializeObject (configDataMap), true);
            }
        }

        /// <summary>
        /// Serializes the registration request as UTF-8 JSON bytes carrying the user ID and the
        /// app, SDK, app-version and platform identifiers.
        /// </summary>
        public static byte[] GetRegisterPostData() {
            var body = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object> {
                        {"user_id", userProvider.GetUserID()},
                        {"app_id", appId},
                        {"sdk_v", SDK_VERSION},
                        {"app_v", appVersion},
                        {"platform_id", platformId}
                    });
            return Encoding.UTF8.GetBytes (body);
        }

        // status: Accept or Reject test
        public static byte[] GetNotifyPostData(bool isAccepted = true)
        {
            // Takes the test and variant keys from the stored registration response, so
            // HandleABTestRegister must have stored one first.
            var jsonString = multiBackendDatabase.GetString(ABTEST_REGISTER_KEY, string.Empty);
            var testResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterSuccessResponse>(jsonString);
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("user_id", userProvider.GetUserID());
            dict.Add("test_key", testResponse.test_key);
            dict.Add("variant_key", testResponse.variants.key);
            
            if (isAccepted)
                dict.Add("status", "S");
            else
                dict.Add("status", "R"); // REJECT
            Debug.Log(testResponse.test_key + " " + testResponse.variants.key);
            var body = Newtonsoft.Json.JsonConvert.SerializeObject(dict);
            return Encoding.UTF8.GetBytes(body);
        }

        public static string GetStatusPostUrl()
        {
            var jsonString = multiBackendDatabase.GetString(ABTEST_REGISTER_KEY, string.Empty);
            var testResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterSuccessResponse>(jsonString);
            // Builds the status URL from the stored test key; for example, abtestEP "X" and test
            // key "k" give "X/ab/test/k".
            return abtestEP + ABTEST_TEST_EP + testResponse.test_key;
        }

        public static void HandleGameConfig(string jsonString) {
            // Server values overwrite existing keys and add new ones. Keys absent from the payload
            // are kept, so this merge never removes a key.
            Dictionary<string, object> dataMap = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string,object>>(jsonString);
            
            foreach (KeyValuePair<string, object> kvp in dataMap) {
                if (configDataMap.ContainsKey(kvp.Key))
                {
                    configDataMap[kvp.Key] = kvp.Value;
                }
                else
                {
                    configDataMap.Add(kvp.Key, kvp.Value);
                }
            }

            // The whole merged map is persisted each time, so the saved copy matches memory.
            multiBackendDatabase.SetString (SAVED_CONFIG_KEY, Newtonsoft.Json.JsonConvert.SerializeObject (configDataMap), true);
        }

        public static void HandleABTestRegister(string jsonString)
        {
            try {
                // response
                multiBackendDatabase.SetString (ABTEST_REGISTER_KEY, jsonString, true);
                // The raw response is stored before parsing, so IsABTesting becomes true even if
                // the parsing below throws.
                RegisterSuccessResponse registerResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterSuccessResponse>(jsonString);

                // variants
                Dictionary<string, object> dataMap = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(registerResponse.variants.data.ToString());
                // Variant data, re-read from the JToken's JSON text, is merged the same way as in
                // HandleGameConfig, with variant values replacing existing keys.
                foreach (KeyValuePair<string, object> kvp in dataMap) {
                    if (configDataMap.ContainsKey(kvp.Key)) {
                        configDataMap[kvp.Key] = kvp.Value;
                    }
                    else {
                        configDataMap.Add(kvp.Key, kvp.Value);
                    }
                }
                var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject (configDataMap);
                multiBackendDatabase.SetString (SAVED_CONFIG_KEY, jsonStr, true);
            }
            catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Only logs; the notify response is neither parsed nor stored.
        /// </summary>
        public static void HandleABTestNotify(string jsonString)
        {
            Debug.Log(jsonString);
            Debug.Log("ABTest backend is notified");
        }

        public static void HandleABTestStatus(string jsonString)
        {
            Debug.Log(jsonString);
            // A case-sensitive substring check anywhere in the raw response text; any response
            // without "ACTIVE" throws.
            if (!jsonString.Contains("ACTIVE")) {
                throw new Exception("A/B test is not active, exiting");
            }
        }
    }
}
