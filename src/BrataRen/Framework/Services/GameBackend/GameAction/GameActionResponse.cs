/*
 * Wraps the data object the backend returned for an action.
 */
namespace BrataRen.Framework.Services.GameBackend.GameAction
{
	using global::GameSparks.Core;
	
	public class GameActionResponse
	{
		public GSData Data;

		public GameActionResponse(GSData data)
		{
			Data = data;
		}
	}
}
