/*
 * Holds an action type and its data, which GameSparksGameAction sends as event attributes.
 */
namespace BrataRen.Framework.Services.GameBackend.GameAction
{
	using global::GameSparks.Core;

	public class GameActionRequest
	{
		public string Type;
		public GSRequestData Data;

		public GameActionRequest(string type, GSRequestData data)
		{
			Type = type;
			Data = data;
		}
	}
}
