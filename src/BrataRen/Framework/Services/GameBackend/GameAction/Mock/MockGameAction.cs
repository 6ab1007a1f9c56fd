namespace BrataRen.Framework.Services.GameBackend.GameAction.Mock
{
	using System;
	using global::GameSparks.Core;

	public class MockGameAction : IGameAction
	{
		public void Do(GameActionRequest actionRequest, Action<GameActionResponse> onSuccess, Action<GameBackendServiceException> onError)
		{
			onSuccess(new GameActionResponse(new GSData()));
		}
	}
}
