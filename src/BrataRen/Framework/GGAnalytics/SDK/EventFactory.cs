/*
 * Builds an Event from a session, an event type and the caller's payload. It stamps the event with
 * the current time, the user and application ids from GAConfig, a one-letter type code, the
 * session index and age, and type-specific details. CreateEvent calls the private helpers in
 * order. AddPayloadAdditions mutates the caller's payload before that same dictionary is stored on
 * the event, so the event and the caller share one dictionary.
 */
using BrataRen.Framework.Services.Analytics.Lib;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BrataRen.Framework.GGAnalytics.SDK
{
    public static class EventFactory
    {
        public static Event CreateEvent(Session session, EventType type, Dictionary<string, string> payload, string eventName, int amount, GAConfig config)
        {
            Event evt = new Event();

            evt.t = TimeUtils.GetTime();
            evt.u = config.UserUniqueId;
            evt.a = config.ApplicationId;
            // Runs before GetEventDetails, so an unsupported type throws before any details are
            // built.
            evt.e = GetEventTypeName(type);
            evt.s = GetSessionDetails(session);
            evt.d = GetEventDetails(type, eventName, amount, config);
            // Mutates the same instance that becomes p; a null payload skips the additions and
            // leaves p null, which is what install and login events built by GAnalytics get.
            AddPayloadAdditions(config, payload);
            evt.p = payload;
            return evt;
        }

        private static void AddPayloadAdditions(GAConfig config, Dictionary<string, string> payload)
        {
            if (payload != null)
            {
                // Each addition is a callback evaluated at creation time; a key the caller already
                // supplied keeps the caller's value and only a warning is logged.
                foreach (KeyValuePair<string, Func<string>> pair in config.PayloadAdditions)
                {
                    if (!payload.ContainsKey(pair.Key))
                    {
                        payload.Add(pair.Key, pair.Value());
                    }
                    else
                    {
                        Debug.LogWarning("[GA] Key collusion on key: " + pair.Key + " . Ignoring payload addition, continue with parameter provided.");
                    }
                }
            }
        }

        private static Dictionary<string, string> GetEventDetails(EventType type, string eventName, int amount, GAConfig config)
        {
            Dictionary<string, string> eventDetails = new Dictionary<string, string>();

            // A type without a case here gets an empty dictionary; REVENUE and SERVER_REVENUE
            // share one body, so only the code from GetEventTypeName tells them apart.
            switch (type)
            {
                case EventType.EVENT:
                    // eventName is read only for EVENT; TrackAttribution, for example, passes
                    // "id_mapping" here.
                    eventDetails.Add("ev", eventName);
                    eventDetails.Add("app_version", config.ApplicationVersion.ToString());
                    break;

                case EventType.INSTALL:
                    eventDetails.Add("idfa_gaid", config.IDFA);
                    eventDetails.Add("device", config.Device);
                    eventDetails.Add("os", config.OS);
                    eventDetails.Add("app_version", config.ApplicationVersion.ToString());
                    eventDetails.Add("tz", config.Timezone);
                    break;

                case EventType.LOGIN:
                    eventDetails.Add("app_version", config.ApplicationVersion.ToString());
                    eventDetails.Add("sdk_version", config.SDKVersion.ToString());
                    break;

                case EventType.REVENUE:
                case EventType.SERVER_REVENUE:
                    // Stored as its decimal string, so an amount of 250 becomes "250"; the other
                    // types ignore amount.
                    eventDetails.Add("amount", amount.ToString());
                    eventDetails.Add("app_version", config.ApplicationVersion.ToString());
                    break;
            }
            return eventDetails;
        }

        private static Dictionary<string, string> GetSessionDetails(Session session)
        {
            // Carries the session index and the time elapsed since the session started, both
            // converted to strings.
            return new Dictionary<string, string>()
            {
                { "i", session.GetIndex().ToString() },
                { "st", session.GetSessionTime().ToString() }
            };
        }

        private static string GetEventTypeName(EventType type)
        {
            // Any type outside these five throws, which aborts CreateEvent.
            switch (type)
            {
                case EventType.EVENT:
                    return "c";
                case EventType.INSTALL:
                    return "i";
                case EventType.LOGIN:
                    return "l";
                case EventType.REVENUE:
                    return "r";
                case EventType.SERVER_REVENUE:
                    return "s";
                default:
                    throw new NotImplementedException("Event type not implemented.");
            }
        }
    }
}
