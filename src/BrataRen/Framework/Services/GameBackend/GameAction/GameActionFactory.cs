/*
 * Only the exact type "Gamesparks" gives the GameSparks adapter. Any other value, including null,
 * gives the mock.
 */
namespace BrataRen.Framework.Services.GameBackend.GameAction
{
	public static class GameActionFactory
	{
		public static IGameAction GetGameActionAdapter(string type = null)
		{
			if ("Gamesparks" == type)
				return new GameSparks.GameSparksGameAction();
			
			GameBackendService.LogMock("[GameActionFactory] Using the mock adapter for game action.");
			return new Mock.MockGameAction();
		}
	}
}
