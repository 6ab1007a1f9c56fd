using System;
using System.Collections.Generic;
using BrataRen.Framework.Logger.Plugin;

namespace BrataRen.Framework.Logger
{
    /// <summary>
    /// Hands out one LogWriter per category name; every writer shares the configuration and the
    /// plugin that writes through Debug.Log.
    /// </summary>
    public static class GGLogger
    {
        public const string DEFAULT_MOCK_LOG_COLOR = "#808080";

        public static readonly Configuration configuration = new Configuration();
        public static IPlugin plugin = new UnityDebugLogPlugin();

        private static readonly Dictionary<string, LogWriter> writers = new Dictionary<string, LogWriter>();
        private static readonly Dictionary<string, Category> categories = new Dictionary<string, Category>();

        public static Category GetCategory(string i_category)
        {
            Category category;
            if (!categories.TryGetValue(i_category, out category))
            {
                category = new Category(i_category);
                categories[i_category] = category;
            }
            return category;
        }

        public static LogWriter GetLogWriter(string i_category)
        {
            LogWriter writer;
            if (!writers.TryGetValue(i_category, out writer))
            {
                writer = new LogWriter(GetCategory(i_category), plugin, configuration);
                writers[i_category] = writer;
            }
            return writer;
        }

        /// <summary>
        /// The levels follow loggerEnabled when the type's category is made; a rule set on the
        /// category afterwards stays in force.
        /// </summary>
        public static LogWriter GetLogWriter(Type i_type, bool loggerEnabled = true)
        {
            if (!categories.ContainsKey(i_type.FullName))
            {
                var category = GetCategory(i_type.FullName);
                foreach (LogLevel logLevel in Enum.GetValues(typeof(LogLevel)))
                {
                    category.SetEnabled(logLevel, loggerEnabled && logLevel != LogLevel.Verbose);
                }
            }
            return GetLogWriter(i_type.FullName);
        }
    }
}
