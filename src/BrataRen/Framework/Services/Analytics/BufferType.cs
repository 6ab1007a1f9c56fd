/*
 * Buffer modes: synchronous, asynchronous, or asynchronous and partitioned.
 */
namespace BrataRen.Framework.Services.Analytics
{
    public enum BufferType
    {
        SYNC,
        ASYNC,
        ASYNC_PARTITIONED
    }
}
