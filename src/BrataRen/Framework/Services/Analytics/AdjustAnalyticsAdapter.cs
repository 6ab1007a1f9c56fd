/*
 * The "Adjust" adapter: the attribution side of analytics. The attribution SDK is not part of
 * this build, so the adapter keeps the events it is sent in memory and writes them to the log;
 * attribution events carry no context settings.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Analytics
{
    public class AdjustAnalyticsAdapter : AbstractAnalyticsAdapter
    {
        public const string IMPLEMENTATION_ID = "Adjust";

        /// <summary>
        /// Each record pairs an event name with its own copy of the data. Later changes to the
        /// caller's dictionary do not alter it, and DestroyAnalyticsData empties the list.
        /// </summary>
        public readonly List<KeyValuePair<string, Dictionary<string, string>>> SentEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

        public override void Awake()
        {
        }

        public override void Start()
        {
            isReady = true;
        }

        public override void Destroy()
        {
            isReady = false;
        }

        public override void DestroyAnalyticsData()
        {
            SentEvents.Clear();
        }

        public override void TrackEvent(string i_eventName, Dictionary<string, string> i_eventData = null)
        {
            // A null argument becomes an empty dictionary, so each record has data.
            Dictionary<string, string> data = i_eventData == null ? new Dictionary<string, string>() : new Dictionary<string, string>(i_eventData);
            SentEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(i_eventName, data));
            // string.Join over the pairs writes them in KeyValuePair form, such as "[level, 3]".
            logger.Info("Attribution event: " + i_eventName + " " + string.Join(", ", data));
        }

        public override void TrackRevenue(int i_amount, Dictionary<string, string> i_parameters = null)
        {
            Dictionary<string, string> data = i_parameters == null ? new Dictionary<string, string>() : new Dictionary<string, string>(i_parameters);
            // The amount overwrites any "amount" key the caller passed. For example,
            // TrackRevenue(250, {"sku":"gem"}) records "revenue" with sku=gem and amount=250.
            data["amount"] = i_amount.ToString();
            TrackEvent("revenue", data);
        }

        public override object CreateServerRevenueEvent(int i_amount, Dictionary<string, string> i_parameters = null)
        {
            // It returns null, which AnalyticsService.CreateServerRevenueEvent hands back
            // unchanged.
            return null;
        }

        public override void AddConfigFromContext(string i_key, Func<string> i_data)
        {
            logger.Info("Attribution events carry no context setting; ignoring " + i_key);
        }

        public override void RemoveConfigFromContext(string i_key)
        {
        }

        public override string GetImplementationId()
        {
            return IMPLEMENTATION_ID;
        }
    }
}
