/*
 * Both methods throw NotSupportedException at the moment they are called instead of calling
 * onError. Callers that reach the mock must therefore handle the exception themselves.
 */
namespace BrataRen.Framework.Services.GameBackend.Common
{
	using System;

	public class CommonBackendSubServiceMockImpl : ICommonBackendSubService
	{

		public void GetCurrentServerUTC(string i_callbackPayload, Action<string, double?, double?> onSuccess, Action<GameBackendServiceException> onError)
		{
			throw new NotSupportedException();
		}

		public void GetApplicationSettings(string i_applicationID, Action<RemoteAppSettings> onSuccess, Action<GameBackendServiceException> onError)
		{
			throw new NotSupportedException();
		}

	}
}
