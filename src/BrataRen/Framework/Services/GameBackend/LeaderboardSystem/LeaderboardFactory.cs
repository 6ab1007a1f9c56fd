/*
 * Gives the GameSparks leaderboard only for the exact type "Gamesparks". Null or any other value
 * logs the fact and gives the mock.
 */
namespace BrataRen.Framework.Services.GameBackend.LeaderboardSystem
{
	public static class LeaderboardFactory
	{
		public static ILeaderboard GetLeaderboardAdapter(string type = null)
		{
			if ("Gamesparks" == type)
				return new GameSparks.GameSparksLeaderboard();
			
			GameBackendService.LogMock("[LeaderboardFactory] Using the mock adapter for the leaderboard.");
			return new Mock.MockLeaderboard();
		}
	}
}
