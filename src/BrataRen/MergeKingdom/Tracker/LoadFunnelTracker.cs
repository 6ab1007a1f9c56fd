/*
 * Records load-sequence progress as "load_funnel" events holding a type and a step number.
 * Initialize fetches the analytics service once, and TrackFunnel uses the stored service directly,
 * so Initialize must run first.
 */
using System.Collections.Generic;
using Framework = BrataRen.Framework;

namespace BrataRen.MergeKingdom.Tracker
{
    public class LoadFunnelTracker
    {
        private static Framework.Services.Analytics.IAnalyticsService analytics = null;

        /// <summary>
        /// Makes Initialize a one-time lookup.
        /// </summary>
        private static bool initialized = false;

        public static void Initialize()
        {
            if (initialized)
                return;
            analytics = Framework.Services.ServiceLocator.Instance.GetService<Framework.Services.Analytics.IAnalyticsService>();
            initialized = true;
        }
        
        public static void TrackFunnel(string type, int step)
        {
            string eventName = "load_funnel";

            var details = new Dictionary<string, string>();
            details.Add("type", type);
            details.Add("step", step.ToString());
            analytics.TrackEvent(eventName, details);
        }
    }
}
