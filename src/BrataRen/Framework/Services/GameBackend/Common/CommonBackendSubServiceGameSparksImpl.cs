/*
 * Reads the server's current UTC time and the remote app settings through GameSparks events. Each
 * method sends a single LogEventRequest and reads its answer from the "result"/"data" object of
 * the response's ScriptData.
 */
namespace BrataRen.Framework.Services.GameBackend.Common
{
	using System;
	using UnityEngine;
	using Newtonsoft.Json;
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;

	public class CommonBackendSubServiceGameSparksImpl : ICommonBackendSubService
	{
		/// <summary>
		/// The payload is sent to the server and read back from the response, so a caller can match
		/// each answer to its request.
		/// </summary>
		public void GetCurrentServerUTC(string i_callbackPayload, Action<string, double?, double?> onSuccess, Action<GameBackendServiceException> onError)
		{
			new LogEventRequest()
				.SetEventKey("getCurrentServerUTC")
				.SetEventAttribute("callbackPayload", i_callbackPayload)
				.Send(response => 
				{
					if (!response.HasErrors)
					{
						String outputCallbackPayload = response.ScriptData.GetGSData("result")
							.GetGSData("data").GetString("callbackPayload");

						// Seconds and milliseconds are read separately and passed on as nullable
						// values, exactly as the server sent them.
						double? serverUTCAsS = response.ScriptData.GetGSData("result")
							.GetGSData("data").GetDouble("serverUTCAsS");

						double? serverUTCAsMS = response.ScriptData.GetGSData("result")
							.GetGSData("data").GetDouble("serverUTCAsMS");

						onSuccess(outputCallbackPayload, serverUTCAsS, serverUTCAsMS);
					}
					else
					{
						onError(new GameBackendServiceException("Error received from GameSparks event \"getCurrentServerUTC\". Error details: " + response.Errors.JSON,
							response.Errors.JSON));
					}
				});
		}

		public void GetApplicationSettings(string i_applicationID, Action<RemoteAppSettings> onSuccess, Action<GameBackendServiceException> onError)
		{
			new LogEventRequest()
				.SetEventKey("commonGetApplicationSettings")
				.SetEventAttribute("appID", i_applicationID)
				.Send(response => 
					{
						if (!response.HasErrors)
						{
							// The "settings" object is serialized back to JSON and then
							// deserialized with Json.NET into RemoteAppSettings. Fields that don't
							// match are left at their defaults.
							var settings = JsonConvert.DeserializeObject<RemoteAppSettings>(response.ScriptData.GetGSData("result")
								.GetGSData("data").GetGSData("settings").JSON);

							onSuccess(settings);
						}
						else
						{
							onError(new GameBackendServiceException("Error received from GameSparks event \"commonGetApplicationSettings\". Error details: " + response.Errors.JSON,
								response.Errors.JSON));
						}
					});
		}
	}
}
