/*
 * Stores a category name plus an on/off switch per log level. LogWriter checks IsEnabled before
 * building any message. SetFilterRule applies a text rule by passing it, with this name, to
 * LoggerRuleProcessor, then setting each returned level and printing the change to Unity's
 * console.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrataRen.Framework.Logger
{
    public class Category
    {
        private readonly string category;

        /// <summary>
        /// Defaults are all seven levels on except Verbose, and each listed level has a key for
        /// IsEnabled and SetEnabled to use.
        /// </summary>
        private Dictionary<LogLevel, bool> activityStates = new Dictionary<LogLevel, bool>
        {
            {LogLevel.Verbose, false},
            {LogLevel.Debug, true},
            {LogLevel.Info, true},
            {LogLevel.Warning, true},
            {LogLevel.Critical, true},
            {LogLevel.Fatal, true},
            {LogLevel.Custom, true}
        };

        public Category(string i_category)
        {
            category = i_category;
        }

        public string GetName()
        {
            return category;
        }

        public bool IsEnabled(LogLevel i_logLevel)
        {
            return activityStates[i_logLevel];
        }

        public void SetEnabled(LogLevel i_logLevel, bool i_activityState)
        {
            activityStates[i_logLevel] = i_activityState;
        }

        public bool SetFilterRule(string i_rule)
        {
            var keyValuePairs = LoggerRuleProcessor.GetAffectedLogLevelsByRule(i_rule, category);
            var count = keyValuePairs.Count;
            // An empty result means the rule names nothing for this category. For example,
            // "game.ui.debug=1" against "game" leaves "ui.debug", which is not a level name.
            // Malformed rules throw from the processor instead.
            if (count <= 0)
            {
                return false;
            }
            for (var i = 0; i < count; i++)
            {
                var keyValuePair = keyValuePairs.ElementAt(i);
                SetEnabled(keyValuePair.Key, keyValuePair.Value);
                Debug.Log("[Category] Setting Log Level: " + keyValuePair.Key + " -> " + (keyValuePair.Value ? "YES" : "NO"));
            }
            return true;
        }

        public override string ToString()
        {
            return category;
        }
    }
}
