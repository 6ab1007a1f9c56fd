/*
 * Holds one log entry and decides when it is built whether it passes, which needs both the
 * configuration's global switch and the category's setting for its level. BuildMessage then
 * renders the text a plugin writes, with an optional timestamp and category prefix.
 */
using System;
using System.Text;

namespace BrataRen.Framework.Logger
{
    /// <summary>
    /// One log entry as handed to a plugin: its level, category, time and text, and whether the
    /// configuration and the category let it through.
    /// </summary>
    public class LogFormatter
    {
        public readonly Configuration configuration;
        public readonly DateTime time;
        public readonly LogLevel logLevel;
        public readonly Category category;
        public readonly string message;
        public readonly string color;
        public readonly bool isEnabled;

        public LogFormatter(Configuration i_configuration, DateTime i_time, LogLevel i_logLevel, Category i_category, string i_message, string i_color)
        {
            configuration = i_configuration;
            time = i_time;
            logLevel = i_logLevel;
            category = i_category;
            message = i_message;
            color = i_color;
            // This is decided once here, so later changes to the configuration or the category do
            // not affect this entry.
            isEnabled = configuration.enabled && category.IsEnabled(logLevel);
        }

        public string BuildMessage()
        {
            var sb = new StringBuilder();
            if (configuration.timestamp)
            {
                // The format takes the time as its only argument; for example "{0:HH:mm:ss}" gives
                // "12:00:05 ".
                sb.AppendFormat(configuration.timestampFormat, time).Append(' ');
            }
            if (!configuration.formatCategoryManually)
            {
                sb.Append('[').Append(category.GetName()).Append("] ");
            }
            // The level prints by its enum name, so category "Net", level Warning and message
            // "timeout" give "[Net] [Warning] timeout".
            sb.Append('[').Append(logLevel).Append("] ").Append(message);
            return sb.ToString();
        }
    }
}
