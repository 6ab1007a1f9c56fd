/*
 * Task kinds for an analytics buffer: add, remove head, persist and send.
 */
namespace BrataRen.Framework.Services.Analytics
{
    public enum BufferTaskType
    {
        ADD,
        REMOVE_HEAD,
        PERSIST,
        SEND
    }
}
