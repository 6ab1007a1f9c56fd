/*
 * Looks up a live event by ID, or the one that is active, and checks whether an ID is active;
 * results arrive through callbacks.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
    public interface ILiveEventBackendService
    {
        void GetLiveEvent(string i_id, Action<LiveEventRO> onSuccess, Action<GameBackendServiceException> onError);
        void GetActiveLiveEvent(Action<LiveEventRO> onSuccess, Action<GameBackendServiceException> onError);
        void IsLiveEventActive(string i_id, Action<bool> onSuccess, Action<GameBackendServiceException> onError);
    }
}
