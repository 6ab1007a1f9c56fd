/*
 * Lists the four states a live event can be in. It also declares the adapter for reading a live
 * event by ID, fetching the active one, or checking whether an ID is active, each reporting
 * through callbacks.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
    public enum EnumLiveEventStatus
    {
        NOT_STARTED,
        TEASER,
        STARTED,
        ENDED
    }

    public interface ILiveEventRemoteAdapter
    {
        void GetLiveEvent ( String i_id, Action<LiveEventRO> i_onSuccess, Action<GameBackendServiceException> i_onError );
        void GetActiveLiveEvent ( Action<LiveEventRO> i_onSuccess, Action<GameBackendServiceException> i_onError );
        void IsLiveEventActive ( String i_id, Action<Boolean> i_onSuccess, Action<GameBackendServiceException> i_onError );
    }
}
