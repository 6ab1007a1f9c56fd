/*
 * Run mode for analytics, DEBUG or PROD; DEBUG is the zero default.
 */
namespace BrataRen.Framework.Services.Analytics
{
    public enum Mode
    {
        DEBUG,
        PROD
    }
}
