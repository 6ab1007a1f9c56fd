/*
 * Routes formatters to a platform backend chosen once, at construction. The factory returns a new
 * PlatformNativeLoggerMock, whose Write discards everything. PlatformNativeLoggerPlugin passes on
 * only formatters whose isEnabled flag is set.
 */
using UnityEngine;

namespace BrataRen.Framework.Logger.Plugin
{
    public static class PlatformNativeLoggerFactory
    {
        public static IPlugin Create()
        {
            return new PlatformNativeLoggerMock();
        }
    }

    public class PlatformNativeLoggerMock : IPlugin
    {
        public PlatformNativeLoggerMock()
        {

        }

        public void Write(LogFormatter i_logFormatter)
        {

        }
    }

    public class PlatformNativeLoggerPlugin : IPlugin
    {
        private IPlugin platformBackend;

        public PlatformNativeLoggerPlugin()
        {
            platformBackend = PlatformNativeLoggerFactory.Create();
        }

        public void Write(LogFormatter i_logFormatter)
        {
            // Disabled formatters stop here and never reach the backend.
            if (!i_logFormatter.isEnabled)
                return;

            platformBackend.Write(i_logFormatter);
        }
    }
}
