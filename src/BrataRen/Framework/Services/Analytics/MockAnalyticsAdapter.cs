/*
 * An analytics adapter that performs no real tracking: most overrides only write their call to the
 * inherited logger in the mock log color. Start marks the adapter ready, and Awake and the
 * constructor do nothing. GetImplementationId returns the "Mock" constant.
 */
using System.Collections.Generic;
using BrataRen.Framework.Logger;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics
{
    internal class MockAnalyticsAdapter : AbstractAnalyticsAdapter
    {
        public const string IMPLEMENTATION_ID = "Mock";

        private const string INITIAL_EVENT_KEY = "analyticsInitEventSent";

        public MockAnalyticsAdapter()
        {
        }

        public override void Awake()
        {
        }

        public override void DestroyAnalyticsData()
        {
            logger.Log(LogLevel.Custom, "Destroy Analytics Data called...", GGLogger.DEFAULT_MOCK_LOG_COLOR);
        }

        public override void Start()
        {
            // Readiness is set synchronously here, with no setup step that has to finish first.
            isReady = true;
            logger.Log(LogLevel.Custom, "Mock Analytics starting.", GGLogger.DEFAULT_MOCK_LOG_COLOR);
        }

        public override void Destroy()
        {
            logger.Log(LogLevel.Custom, "Mock Analytics destroying.", GGLogger.DEFAULT_MOCK_LOG_COLOR);
        }

        public override void TrackRevenue(int i_amount, Dictionary<string, string> i_parameters = null)
        {
            // Only the amount is logged; the parameters are ignored.
            logger.Log(LogLevel.Custom, "Tracking Revenue: " + i_amount, GGLogger.DEFAULT_MOCK_LOG_COLOR);
        }

        public override void TrackEvent(string i_eventName, Dictionary<string, string> i_eventData = null)
        {
            // The event data is not logged; only the event name appears.
            logger.Log(LogLevel.Custom, "Tracking Event: " + i_eventName, GGLogger.DEFAULT_MOCK_LOG_COLOR);
        }

        public override object CreateServerRevenueEvent(int i_amount, Dictionary<string, string> i_parameters = null)
        {
            logger.Log(LogLevel.Custom, "Creating Server Revenue Event: " + i_amount, GGLogger.DEFAULT_MOCK_LOG_COLOR);
            // Callers always receive null from this adapter.
            return null;
        }

        public override void AddConfigFromContext(string i_key, System.Func<string> i_data)
        {
            // The i_data function is never invoked, so its value is never computed.
            logger.Log(LogLevel.Custom, "Adding config from context: " + i_key, GGLogger.DEFAULT_MOCK_LOG_COLOR);
        }

        public override void RemoveConfigFromContext(string i_key)
        {
            logger.Log(LogLevel.Custom, "Removing config from context: " + i_key, GGLogger.DEFAULT_MOCK_LOG_COLOR);
        }

        public override string GetImplementationId()
        {
            return IMPLEMENTATION_ID;
        }
    }
}
