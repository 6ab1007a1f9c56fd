/*
 * The game's analytics service: holds the analytics adapters by id, drives their lifecycle and
 * hands every event, revenue and context setting to each adapter that is ready.
 */
using BrataRen.Framework.Logger;
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// The adapters are fixed at construction, and every loop visits them in the order they were
    /// passed.
    /// </summary>
    public class AnalyticsService : IAnalyticsService
    {
        private readonly LogWriter logger = GGLogger.GetLogWriter(typeof(AnalyticsService));
        private readonly List<IAnalyticsAdapter> adapters = new List<IAnalyticsAdapter>();

        public AnalyticsService(params IAnalyticsAdapter[] i_adapters)
        {
            foreach (IAnalyticsAdapter adapter in i_adapters)
            {
                // This back reference lets each adapter's GetService return this service.
                adapter.SetService(this);
                adapters.Add(adapter);
            }
        }

        public IAnalyticsAdapter GetImplementationById(string i_implementationId)
        {
            // The first adapter with a matching id wins, and an unknown id gives null.
            return adapters.Find(adapter => adapter.GetImplementationId() == i_implementationId);
        }

        public void Awake()
        {
            foreach (IAnalyticsAdapter adapter in adapters)
            {
                adapter.Awake();
            }
        }

        public void Start()
        {
            foreach (IAnalyticsAdapter adapter in adapters)
            {
                adapter.Start();
                // Readiness is logged right after each adapter's Start, since Start is where the
                // adapters shown here raise their ready flag.
                logger.Info("Analytics adapter " + adapter.GetImplementationId() + (adapter.IsReady() ? " is ready." : " is not ready."));
            }
        }

        public void Destroy()
        {
            foreach (IAnalyticsAdapter adapter in adapters)
            {
                adapter.Destroy();
            }
        }

        public object CreateServerRevenueEvent(string i_implementation, int i_amount, Dictionary<string, string> i_parameters = null)
        {
            IAnalyticsAdapter adapter = GetImplementationById(i_implementation);
            // An unknown id or an adapter that is not ready gives null, as does an adapter whose
            // own implementation returns null.
            if (adapter == null || !adapter.IsReady())
            {
                return null;
            }
            return adapter.CreateServerRevenueEvent(i_amount, i_parameters);
        }

        public void TrackRevenue(int i_amount, Dictionary<string, string> i_parameters = null)
        {
            foreach (IAnalyticsAdapter adapter in adapters)
            {
                // Readiness is checked on each call. Events sent before Start or after Destroy are
                // dropped for that adapter, not queued.
                if (adapter.IsReady())
                {
                    adapter.TrackRevenue(i_amount, i_parameters);
                }
            }
        }

        public void TrackEvent(string i_eventName, Dictionary<string, string> i_eventData = null)
        {
            foreach (IAnalyticsAdapter adapter in adapters)
            {
                if (adapter.IsReady())
                {
                    adapter.TrackEvent(i_eventName, i_eventData);
                }
            }
        }

        public void AddConfigFromContext(string i_key, Func<string> i_data)
        {
            // Context settings skip the readiness check, so a setting added before Start still
            // reaches every adapter.
            foreach (IAnalyticsAdapter adapter in adapters)
            {
                adapter.AddConfigFromContext(i_key, i_data);
            }
        }

        public void RemoveConfigFromContext(string i_key)
        {
            foreach (IAnalyticsAdapter adapter in adapters)
            {
                adapter.RemoveConfigFromContext(i_key);
            }
        }
    }
}
