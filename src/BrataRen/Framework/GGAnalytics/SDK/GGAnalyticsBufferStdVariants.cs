/*
 * Analytics buffer kinds, sync or async, and the kinds of task a buffer handles.
 */
using UnityEngine;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public enum BufferType
    {
        SYNC,
        ASYNC,
        ASYNC_PARTITIONED
    }

    public enum BufferTaskType
    {
        ADD,
        REMOVE_HEAD,
        PERSIST,
        SEND
    }
}
