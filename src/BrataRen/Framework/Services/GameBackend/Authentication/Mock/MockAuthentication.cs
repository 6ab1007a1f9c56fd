namespace BrataRen.Framework.Services.GameBackend.Authentication.Mock
{
	using System;

	public class MockAuthentication : IAuthentication
	{
		private bool _isAuthenticated;

		public bool IsAuthenticated => _isAuthenticated;

		public void Authenticate(Action onSuccess, Action<GameBackendServiceException> onError)
		{
			_isAuthenticated = true;
			onSuccess();
		}

		public void IsPlayerActive(Action<bool, string> onSuccess, Action<GameBackendServiceException> onError)
		{
			// always active
			onSuccess(true, null);
		}
	}
}
