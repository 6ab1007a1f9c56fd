using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using System.Collections.Generic;
using System.Globalization;

namespace BrataRen.MergeKingdom.Tracker
{
    /// <summary>
    /// Tracks the currencies (gold, gems) the player earns and spends, and the steps towards the store.
    /// </summary>
    public static class EconomyTracker
    {
        /// <summary>
        /// Track currency earned: where from (tap, merge, daily...) and the item that gave it.
        /// </summary>
        public static void TrackEarn(string currency, string source, double amount, string itemType, string itemId, int itemLevel = -1, int dayLeft = -1)
        {
            string eventName = "earn";

            var details = new Dictionary<string, string>();
            details.Add("currency", currency);
            details.Add("type", source);
            details.Add("amount", amount.ToString(CultureInfo.InvariantCulture));
            details.Add("item_fid", itemType);
            details.Add("item", itemId);
            if (itemLevel >= 0)
                details.Add("level", itemLevel.ToString());
            if (dayLeft >= 0)
                details.Add("day_left", dayLeft.ToString());
            TrackEvent(eventName, details);
        }

        /// <summary>
        /// Track currency spent: what for and the item it went to.
        /// </summary>
        public static void TrackSpend(string currency, string sink, int amount, string itemType, string itemId, int itemLevel)
        {
            string eventName = "spend";

            var details = new Dictionary<string, string>();
            details.Add("currency", currency);
            details.Add("type", sink);
            details.Add("amount", amount.ToString());
            details.Add("item_fid", itemType);
            details.Add("item", itemId);
            details.Add("level", itemLevel.ToString());
            TrackEvent(eventName, details);
        }

        /// <summary>
        /// Track a step towards the store (e.g. the store opened from a panel that lacked currency).
        /// </summary>
        /// <param name="amount">The amount involved, -1 when none</param>
        public static void TrackStoreFunnel(string step, string itemId, string source, int amount)
        {
            string eventName = "store_funnel";

            var details = new Dictionary<string, string>();
            details.Add("step", step);
            details.Add("item", itemId);
            details.Add("source", source);
            if (amount >= 0)
                details.Add("amount", amount.ToString());
            TrackEvent(eventName, details);
        }

        static void TrackEvent(string eventName, Dictionary<string, string> details)
        {
            IAnalyticsService analytics = ServiceLocator.Instance.GetService<IAnalyticsService>();
            if (analytics != null)
                analytics.TrackEvent(eventName, details);
        }
    }
}
