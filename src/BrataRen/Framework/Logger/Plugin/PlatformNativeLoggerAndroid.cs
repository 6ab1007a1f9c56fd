/*
 * Writes formatted log messages to the Android system log through the Java android.util.Log class,
 * with the category name as the tag. Each level selects the matching static method of that class,
 * and Debug, Custom and any other value use the debug method. The Java class handle lives as long
 * as this object and is released in the finalizer.
 */
using UnityEngine;

namespace BrataRen.Framework.Logger.Plugin
{
    public class PlatformNativeLoggerAndroid : IPlugin
    {
        private readonly AndroidJavaClass pluginClass;

        public PlatformNativeLoggerAndroid()
        {
            pluginClass = new AndroidJavaClass("android.util.Log");
        }

        ~PlatformNativeLoggerAndroid()
        {
            pluginClass.Dispose();
        }

        public void Write(LogFormatter i_logFormatter)
        {
            var hasFormatCategoryManuallyConfiguration = i_logFormatter.configuration.formatCategoryManually;
            // Manual category formatting is switched off for the BuildMessage calls below, and the
            // saved value is put back afterward, so the configuration leaves this method as it
            // came in.
            i_logFormatter.configuration.formatCategoryManually = false;
            switch (i_logFormatter.logLevel)
            {
                case LogLevel.Verbose:
                    pluginClass.CallStatic<int>("v", i_logFormatter.category.GetName(), i_logFormatter.BuildMessage());
                    break;

                case LogLevel.Info:
                    pluginClass.CallStatic<int>("i", i_logFormatter.category.GetName(), i_logFormatter.BuildMessage());
                    break;

                case LogLevel.Debug:
                case LogLevel.Custom:
                    pluginClass.CallStatic<int>("d", i_logFormatter.category.GetName(), i_logFormatter.BuildMessage());
                    break;

                case LogLevel.Warning:
                    pluginClass.CallStatic<int>("w", i_logFormatter.category.GetName(), i_logFormatter.BuildMessage());
                    break;

                case LogLevel.Critical:
                    // Critical maps to the error method.
                    pluginClass.CallStatic<int>("e", i_logFormatter.category.GetName(), i_logFormatter.BuildMessage());
                    break;

                case LogLevel.Fatal:
                    // Fatal goes to Log.wtf.
                    pluginClass.CallStatic<int>("wtf", i_logFormatter.category.GetName(), i_logFormatter.BuildMessage());
                    break;

                default:
                    pluginClass.CallStatic<int>("d", i_logFormatter.category.GetName(), i_logFormatter.BuildMessage());
                    break;
            }
            i_logFormatter.configuration.formatCategoryManually = hasFormatCategoryManuallyConfiguration;
        }
    }
}
