/*
 * The "GramAnalytics" adapter: the analytics service's way into the game's own analytics SDK
 * (GAnalytics), which buffers each event and sends it to the collector.
 */
using BrataRen.Framework.GGAnalytics.SDK;
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Analytics
{
    public class GramAnalyticsAdapter : AbstractAnalyticsAdapter
    {
        public const string IMPLEMENTATION_ID = "GramAnalytics";

        private readonly GAConfig config;
        /// <summary>
        /// The analytics object is created only in Start. AnalyticsService routes events, revenue
        /// and server revenue events here only after IsReady turns true, which happens right after
        /// that creation.
        /// </summary>
        private GAnalytics analytics;

        public GramAnalyticsAdapter(GAConfig i_config)
        {
            config = i_config;
        }

        public override void Awake()
        {
        }

        public override void Start()
        {
            // Every Start builds a new GAnalytics from the same config object.
            analytics = new GAnalytics(config);
            isReady = true;
        }

        public override void Destroy()
        {
            isReady = false;
        }

        public override void DestroyAnalyticsData()
        {
            logger.Warning("GAnalytics keeps its store and buffer; nothing is destroyed.");
        }

        public override void TrackEvent(string i_eventName, Dictionary<string, string> i_eventData = null)
        {
            analytics.TrackEvent(i_eventName, i_eventData);
        }

        public override void TrackRevenue(int i_amount, Dictionary<string, string> i_parameters = null)
        {
            analytics.TrackRevenue(i_amount, i_parameters);
        }

        public override object CreateServerRevenueEvent(int i_amount, Dictionary<string, string> i_parameters = null)
        {
            return analytics.CreateServerRevenueEvent(i_amount, i_parameters);
        }

        public override void AddConfigFromContext(string i_key, Func<string> i_data)
        {
            // The function itself is stored, not its current value, and the indexer replaces any
            // earlier function under the same key.
            config.PayloadAdditions[i_key] = i_data;
        }

        public override void RemoveConfigFromContext(string i_key)
        {
            config.PayloadAdditions.Remove(i_key);
        }

        public override string GetImplementationId()
        {
            return IMPLEMENTATION_ID;
        }
    }
}
