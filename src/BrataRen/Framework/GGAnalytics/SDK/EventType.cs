/*
 * Analytics event kinds; client revenue and server revenue are kept as separate values.
 */
namespace BrataRen.Framework.GGAnalytics.SDK
{
    /// <summary>
    /// Events that currently make up the analytics system
    /// </summary>
    public enum EventType
    {
        INSTALL,
        LOGIN,
        EVENT,
        REVENUE,
        SERVER_REVENUE
    }
}
