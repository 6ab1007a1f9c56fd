/*
 * Analytics buffer contract for sending, persisting and kicking queued events, plus the debug or
 * production mode.
 */
namespace BrataRen.Framework.GGAnalytics.SDK
{
    internal interface IBuffer
    {
        void Send(Event anEvent);
        void Persist();
        void KickQueue();
        void DestroyBuffer();

        bool HasPendingEvents();
    }

    public enum Mode
    {
        DEBUG,
        PROD
    }
}
