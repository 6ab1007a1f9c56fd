/*
 * Mock live-event adapter that the factory returns for any non-"Gamesparks" type.
 */
using BrataRen.Framework.Services.GameBackend;

namespace BrataRen.Framework.Services.GameBackend.LiveEvent
{
	public partial class LiveEventBackendServiceMockImpl : ILiveEventBackendService
	{
		public LiveEventBackendServiceMockImpl ()
		{
		}
    }
}
