/*
 * Sends a typed game action, together with the Servogram user ID, to the "handleGameAction"
 * GameSparks event. The response's "result"/"data" object is wrapped in a GameActionResponse.
 * GameSparks sign-in must already be complete, and the user ID must be available.
 */
namespace BrataRen.Framework.Services.GameBackend.GameAction.GameSparks
{
	using System;
	using UnityEngine;
	using global::GameSparks.Core;
	using global::GameSparks.Api.Responses;
	using global::GameSparks.Api.Requests;

	public class GameSparksGameAction : IGameAction
	{
		public void Do(GameActionRequest actionRequest, Action<GameActionResponse> onSuccess, Action<GameBackendServiceException> onError)
		{
			if (!GS.Authenticated) 
			{
				onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
				return;
			}

			var userID = GameBackendServiceUtils.GetServogramUserID();

			if (userID == null)
			{
				onError(new GameBackendServiceException("Failed to do the action " + actionRequest.Type + ", because Servogram User ID could not be get from the user service."));
				return;
			}

			new LogEventRequest()
				.SetEventKey("handleGameAction")
				.SetEventAttribute("servogramUserID", userID)
				.SetEventAttribute("gameActionType", actionRequest.Type)
				.SetEventAttribute("gameActionData", actionRequest.Data)
				.Send(response =>
				{
					if (!response.HasErrors)
					{               
						// Only the wrapping step sits inside this try. An exception thrown while
						// reading the response is turned into onError; one thrown inside onSuccess
						// is not caught here.
						GameActionResponse actionResponse;
						try
						{
							actionResponse = new GameActionResponse(response.ScriptData.GetGSData("result").GetGSData("data"));
						}
						catch (Exception e)
						{
							onError(new GameBackendServiceException("Could not read response of HandleGameAction. Error details: " + e.Message));
							return;
						}
						onSuccess(actionResponse);
					}
					else
					{
						onError(new GameBackendServiceException("Could not do the action " + actionRequest.Type + ". Error details: " + response.Errors.JSON,
							response.Errors.JSON));
					}
				});
		}
	}
}
