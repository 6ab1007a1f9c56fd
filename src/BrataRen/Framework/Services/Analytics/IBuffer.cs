/*
 * Analytics buffer contract: send events, persist, kick the queue and destroy the buffer.
 */
namespace BrataRen.Framework.Services.Analytics
{
    public interface IBuffer
    {
        void Send ( Event anEvent );
        void Persist ( );
        void KickQueue ( );
        void DestroyBuffer ( );
    }
}
