/*
 * A GameSparks socket whose events are raised through the Trigger methods and pumped by Update,
 * with SocketId telling instances apart.
 */
using GameSparks.Core;

namespace GameSparks.Platforms
{
    public interface IControlledWebSocket : IGameSparksWebSocket
    {
        void TriggerOnClose();
        void TriggerOnOpen();
        void TriggerOnError(string message);
        void TriggerOnMessage(string message);

        bool Update();

        int SocketId { get; }
    }
}
