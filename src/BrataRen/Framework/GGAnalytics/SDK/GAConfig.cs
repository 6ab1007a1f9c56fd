/*
 * Settings of one GAnalytics instance: who sends (user, application, device), how (mode, buffer)
 * and where to (the collector's endpoints, from the MK_ANALYTICS_URL setting).
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public class GAConfig
    {
        public const string ANALYTICS_URL_SETTING = "MK_ANALYTICS_URL";
        public const string DEFAULT_ANALYTICS_URL = "http://127.0.0.1:5081";

        /// <summary>
        /// The identity fields start empty rather than null, so a config that is never filled in
        /// still holds strings.
        /// </summary>
        public string UserUniqueId = string.Empty;
        public string ApplicationId = string.Empty;
        public string ApplicationVersion = string.Empty;
        public string IDFA = string.Empty;
        public string Device = string.Empty;
        public string OS = string.Empty;
        public string Timezone = string.Empty;
        public string SDKVersion = string.Empty;
        public Dictionary<string, Func<string>> PayloadAdditions = new Dictionary<string, Func<string>>();
        public Mode Mode = Mode.PROD;
        public BufferType bufferType = BufferType.SYNC;
        /// <summary>
        /// Both endpoints are set only by the constructor, from the same base URL.
        /// </summary>
        public string AnalyticsEndpoint;
        public string AttributionEndPoint;

        public GAConfig()
        {
            // The base URL comes from the process environment variable; when it is unset or empty,
            // the local default is used.
            string baseUrl = System.Environment.GetEnvironmentVariable(ANALYTICS_URL_SETTING);
            if (string.IsNullOrEmpty(baseUrl))
            {
                baseUrl = DEFAULT_ANALYTICS_URL;
            }
            baseUrl = baseUrl.TrimEnd('/');
            AnalyticsEndpoint = baseUrl + "/event";
            AttributionEndPoint = baseUrl + "/attribution";
        }
    }
}
