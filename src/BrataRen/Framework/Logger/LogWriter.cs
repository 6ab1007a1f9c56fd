/*
 * Sends messages for one category to one output plugin. Each call is first checked against the
 * category's per-level switch. Only enabled levels are wrapped in a LogFormatter, together with
 * the current local time, level, category, message and optional color, and that formatter is
 * handed to the plugin. The named methods cover every level except Custom, which goes through Log
 * directly.
 */
using System;
using BrataRen.Framework.Logger.Plugin;

namespace BrataRen.Framework.Logger
{
    public class LogWriter
    {
        private readonly IPlugin plugin;
        private readonly Configuration configuration;
        private readonly Category category;

        public LogWriter(Category category, IPlugin plugin, Configuration configuration)
        {
            this.category = category;
            this.plugin = plugin;
            this.configuration = configuration;
        }

        public void Log(LogLevel i_logLevel, string i_message, string i_color = null)
        {
            // Rejected messages return before any formatter is built, so a disabled level costs
            // only a dictionary lookup.
            if (!category.IsEnabled(i_logLevel))
                return;
            plugin.Write(new LogFormatter(configuration, DateTime.Now, i_logLevel, category, i_message, i_color));
        }

        public void Debug(string i_message)
        {
            Log(LogLevel.Debug, i_message);
        }

        public void Verbose(string i_message)
        {
            Log(LogLevel.Verbose, i_message);
        }

        public void Info(string i_message)
        {
            Log(LogLevel.Info, i_message);
        }

        public void Warning(string i_message)
        {
            Log(LogLevel.Warning, i_message);
        }

        public void Critical(string i_message)
        {
            Log(LogLevel.Critical, i_message);
        }

        public void Fatal(string i_message)
        {
            Log(LogLevel.Fatal, i_message);
        }
    }
}
