/*
 * Gives the GameSparks adapter only for the exact, case-sensitive type "Gamesparks". Null or any
 * other value gives the mock.
 */
namespace BrataRen.Framework.Services.GameBackend.Authentication
{
	public static class AuthenticationFactory
	{
		public static IAuthentication GetAuthenticationAdapter(string type = null)
		{
			if ("Gamesparks" == type)
				return new GameSparks.GameSparksAuthentication();
			
			GameBackendService.LogMock("[AuthenticationFactory] Using the mock adapter for authentication.");
			return new Mock.MockAuthentication();
		}
	}
}
