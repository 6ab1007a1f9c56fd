/*
 * The mock backend holds no live event: no ID is found, none is active, and GetActiveLiveEvent
 * answers with null.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
	public partial class LiveEventBackendServiceMockImpl
	{
		public void GetLiveEvent(string i_id, Action<LiveEventRO> onSuccess, Action<GameBackendServiceException> onError)
		{
			onError(new GameBackendServiceException("The mock backend holds no live event with the ID " + i_id + "."));
		}

		public void GetActiveLiveEvent(Action<LiveEventRO> onSuccess, Action<GameBackendServiceException> onError)
		{
			onSuccess(null);
		}

		public void IsLiveEventActive(string i_id, Action<bool> onSuccess, Action<GameBackendServiceException> onError)
		{
			onSuccess(false);
		}
	}
}
