/*
 * Static helpers that report the A/B test service's state and pick which Resources folder the game
 * data loads from. GetABTestResourcesDataPath asks GetABTestVariantDataKey for a folder key and
 * builds "Data/<key>/" from it. The key comes from a loaded test's "data_dir" variant value, or
 * else from the "data_dir" PlayerPrefs entry that the selector screen writes. If that folder has
 * no config asset, the path falls back to "Data/default/".
 */
using BrataRen.Framework.Services.ABTest;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BrataRen.MergeKingdom.Helpers
{
    public class ABTestHelpers
    {
        public ABTestHelpers()
        {
        }

        /// <summary>
        /// True only when a service exists and is both in a test and still loading. A missing
        /// service gives false.
        /// </summary>
        public static bool IsInABTestAndIsLoading()
        {
            IABTestService abTestService = MergeKingdomServices.GetABTestService();

            if (abTestService != null && abTestService.IsInABTest() && abTestService.IsABTestLoading())
            {
                return true;
            }

            return false;
        }

        public static bool IsABTestLoaded()
        {
            IABTestService abTestService = MergeKingdomServices.GetABTestService();

            if (abTestService == null)
            {
                return false;
            }

            return abTestService.IsABTestLoaded();
        }

        public static bool IsABTestLoading()
        {
            IABTestService abTestService = MergeKingdomServices.GetABTestService();

            if (abTestService == null)
            {
                return false;
            }

            return abTestService.IsABTestLoading();
        }

        /// <summary>
        /// dataDir must end with a slash because the asset name is appended directly, so "Data/v2/"
        /// looks up "Data/v2/ab_test_config_data".
        /// </summary>
        private static bool DoesFullPathExist(string dataDir)
        {
            return (Resources.Load<TextAsset>(dataDir + "ab_test_config_data") != null);
        }

        public static string GetABTestResourcesDataPath()
        {
            string dataPath = "Data/";
            string dir = GetABTestVariantDataKey();

            // An empty key leaves "Data/", while key "v2" gives "Data/v2/".
            if (!string.IsNullOrEmpty(dir))
            {
                dataPath += dir + "/";
            }

            // Any folder without the config asset, such as one named by a stale PlayerPrefs value,
            // falls back to the default folder.
            if (!DoesFullPathExist(dataPath))
            {
                dataPath = "Data/default/";
            }

            return dataPath;
        }

        /// <summary>
        /// Like the status helpers, a missing service counts as no test. The variant value wins
        /// only when the service is in a test that has
        /// loaded and has a registered test. Otherwise the PlayerPrefs choice is used, or "default"
        /// if none is stored.
        /// </summary>
        public static string GetABTestVariantDataKey()
        {
            if (MergeKingdomServices.GetABTestService() != null && MergeKingdomServices.GetABTestService().IsInABTest() &&
                MergeKingdomServices.GetABTestService().IsABTestLoaded())
            {
                JObject variants = (MergeKingdomServices.GetABTestService().GetRegisteredTest() != null) ? MergeKingdomServices.GetABTestService().GetRegisteredTest().VariantData : null;
                JToken dataDir = (JToken)string.Empty;

                if (variants != null && variants.TryGetValue("data_dir", out dataDir))
                {
                    return dataDir.ToString();
                }
            }

            return PlayerPrefs.GetString("data_dir", "default");
        }

        /// <summary>
        /// Same lookup as GetABTestVariantDataKey but for any key. Returns defaultValue when no
        /// test is loaded, no test is registered, or the key is absent.
        /// </summary>
        public static string GetABTestVariantDataByKey(string key, string defaultValue)
        {
            if (MergeKingdomServices.GetABTestService() != null && MergeKingdomServices.GetABTestService().IsInABTest() &&
                MergeKingdomServices.GetABTestService().IsABTestLoaded())
            {
                JObject variants = (MergeKingdomServices.GetABTestService().GetRegisteredTest() != null) ? MergeKingdomServices.GetABTestService().GetRegisteredTest().VariantData : null;
                JToken variantValue = (JToken)string.Empty;

                if (variants != null && variants.TryGetValue(key, out variantValue))
                {
                    return variantValue.ToString();
                }
            }

            return defaultValue;
        }

        public static void ListABTestInfoInConsole()
        {
        }

        public static void SetABTestDataDirectoryInConsole()
        {
        }
    }
}
