/*
 * Analytics target environment; Sandbox is the zero default.
 */
namespace BrataRen.Framework.GGAnalytics.SDK
{
    internal enum Environment
    {
        Sandbox,
        Production
    }    
}
