/*
 * Kinds of analytics event, from install and login through to revenue.
 */
using BrataRen.Framework.Core.JSON;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public enum EventType
    {
        INSTALL,
        LOGIN,
        EVENT,
        REVENUE,
        SERVER_REVENUE
    }
}
