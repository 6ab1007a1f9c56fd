using UnityEngine;

namespace BrataRen.Framework.Logger.Plugin
{
    /// <summary>
    /// Writes enabled entries to the Unity console: warnings as warnings, critical and fatal as
    /// errors, the rest as plain logs.
    /// </summary>
    public class UnityDebugLogPlugin : IPlugin
    {
        public void Write(LogFormatter i_logFormatter)
        {
            if (!i_logFormatter.isEnabled)
                return;

            switch (i_logFormatter.logLevel)
            {
                case LogLevel.Warning:
                    Debug.LogWarning(i_logFormatter.BuildMessage());
                    break;
                case LogLevel.Critical:
                case LogLevel.Fatal:
                    Debug.LogError(i_logFormatter.BuildMessage());
                    break;
                default:
                    Debug.Log(i_logFormatter.BuildMessage());
                    break;
            }
        }
    }
}
