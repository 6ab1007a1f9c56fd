/*
 * Log output sink that writes one formatted log entry.
 */
namespace BrataRen.Framework.Logger.Plugin
{
    public interface IPlugin
    {
        void Write(LogFormatter i_logFormatter);
    }
}
