/*
 * Answers without a server: the server time is this machine's clock, and the application settings
 * are the defaults of RemoteAppSettings, as no remote settings exist.
 */
namespace BrataRen.Framework.Services.GameBackend.Common
{
	using System;

	public class CommonBackendSubServiceMockImpl : ICommonBackendSubService
	{

		public void GetCurrentServerUTC(string _callbackPayload, Action<string, double?, double?> onSuccess, Action<GameBackendServiceException> onError)
		{
			DateTimeOffset now = DateTimeOffset.UtcNow;
			onSuccess(_callbackPayload, now.ToUnixTimeSeconds(), now.ToUnixTimeMilliseconds());
		}

		public void GetApplicationSettings(string i_applicationID, Action<RemoteAppSettings> onSuccess, Action<GameBackendServiceException> onError)
		{
			onSuccess(new RemoteAppSettings());
		}

	}
}
