/*
 * Base of the analytics adapters: a logger named after the adapter, the ready flag the adapter
 * raises once started, and the analytics service it belongs to.
 */
using BrataRen.Framework.Logger;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// isReady starts false and only subclasses set it. AnalyticsService reads IsReady before
    /// passing on events, revenue and server revenue events, but it does not check it for context
    /// settings.
    /// </summary>
    public abstract class AbstractAnalyticsAdapter : IAnalyticsAdapter
    {
        protected LogWriter logger;
        protected bool isReady;

        private IAnalyticsService service;

        protected AbstractAnalyticsAdapter()
        {
            // GetType() is the concrete subclass, so each adapter logs under its own name.
            logger = GGLogger.GetLogWriter(GetType());
        }

        /// <summary>
        /// AnalyticsService calls this from its constructor for each adapter it is given.
        /// </summary>
        public void SetService(IAnalyticsService i_service)
        {
            service = i_service;
        }

        public IAnalyticsService GetService()
        {
            return service;
        }

        public bool IsReady()
        {
            return isReady;
        }

        public abstract object CreateServerRevenueEvent(int i_amount, Dictionary<string, string> i_parameters = null);
        public abstract void TrackRevenue(int i_amount, Dictionary<string, string> i_parameters = null);
        public abstract void TrackEvent(string i_eventName, Dictionary<string, string> i_eventData = null);
        public abstract void AddConfigFromContext(string i_key, System.Func<string> i_data);
        public abstract void RemoveConfigFromContext(string i_key);
        public abstract void Start();
        public abstract void Awake();
        public abstract void Destroy();
        public abstract string GetImplementationId();
        public abstract void DestroyAnalyticsData();
    }
}
