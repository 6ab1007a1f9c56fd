/*
 * Analytics buffer kinds, sync or async, and the kinds of task a buffer handles.
 */
using UnityEngine;
using GGJSON = BrataRen.Framework.Core.JSON.GGJSON;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public enum BufferType
    {
        SYNC,
        ASYNC
    }

    public enum BufferTaskType
    {
        ADD,
        REMOVE_HEAD,
        PERSIST,
        SEND
    }
}
