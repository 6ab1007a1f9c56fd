namespace BrataRen.Framework.Services.GameBackend.Authentication {

	internal static class AuthenticationRemoteAdapterFactory {

		/// <summary>
		/// Returns an IAuthenticationRemoteAdapter from the given type. Defaults to Mock if the type wasn't found.
		/// </summary>
		public static IAuthenticationRemoteAdapter GetAuthenticationAdapter(string type = null) {
			if ("Gamesparks" == type) {
				return new GameSparksAuthenticationRemoteAdapter();
			}
			GameBackendService.LogMock("[AuthenticationRemoteAdapterFactory] Using the mock adapter for authentication.");
			return new MockAuthenticationRemoteAdapter();
		}
	}

}
