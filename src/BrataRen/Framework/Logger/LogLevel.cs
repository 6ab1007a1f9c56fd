/*
 * Log severities from Verbose up to Fatal, plus Custom.
 */
namespace BrataRen.Framework.Logger
{
    public enum LogLevel {
        Verbose, Debug, Info, Warning, Critical, Fatal, Custom
    }
}
