/*
 * A GameSparks timer that is advanced by an explicit tick count passed to Update.
 */
using GameSparks.Core;

namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
