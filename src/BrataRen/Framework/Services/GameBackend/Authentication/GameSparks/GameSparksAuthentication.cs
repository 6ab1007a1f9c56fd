/*
 * Signs the device in to GameSparks, keeps the player ID it returns in the local store, and links
 * the player to the Servogram user once. It also asks the backend whether that player is still
 * active. Authenticate stores the caller's callbacks and runs _authenticate, either now or when
 * GameSparks reports it is available. After a successful sign-in, _authenticate checks the stored
 * ID, starts _setServogramUserIDMapping and then reports success. IsPlayerActive works only after
 * sign-in has completed.
 */
namespace BrataRen.Framework.Services.GameBackend.Authentication.GameSparks
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using global::GameSparks.Core;
	using global::GameSparks.Api.Responses;
	using global::GameSparks.Api.Requests;
	using BrataRen.Framework.Services.Database;

	public class GameSparksAuthentication : IAuthentication
	{
		/// <summary>
		/// Kept in fields so that _authenticate can reach them when GameSparks calls it later. A
		/// second Authenticate call replaces the first caller's callbacks.
		/// </summary>
		private Action _onSuccess;
		private Action<GameBackendServiceException> _onError;

		/// <summary>
		/// Reads the GameSparks state each time, so no local flag can fall out of step with it.
		/// </summary>
		public bool IsAuthenticated => GS.Authenticated;

		public void Authenticate(Action onSuccess, Action<GameBackendServiceException> onError)
		{
			_onSuccess = onSuccess;
			_onError = onError;

			// When GameSparks is not yet available, _authenticate is registered as its
			// availability handler and receives the availability flag later.
			if (GS.Available)
				_authenticate(true);
			else               
				GS.GameSparksAvailable = _authenticate;
		}

		private void _authenticate(bool isAvailable)
		{
			// Guards the handler path, where _authenticate can run without Authenticate having set
			// both callbacks first.
			if (_onSuccess == null || _onError == null)
			{
				GameBackendService.Log("You should have defined onSuccess and onError actions.");
				return;
			}

			if (!isAvailable)
			{
				_onError(new GameBackendServiceException("GameSparks core is not available yet!"));
				return;
			}

			// Signs in once per Authenticate call: later availability changes do not run it again.
			GS.GameSparksAvailable -= _authenticate;

			// The response arrives asynchronously, so every outcome is reported through the stored
			// callbacks.
			new DeviceAuthenticationRequest()
				.Send(response => 
				{
					if (!response.HasErrors)
					{
						GameBackendService.Log("Authentication succeeded. Response: " + response.JSONString);

						// With no local store, the ID checks are skipped, but the mapping and the
						// success callback still run.
						var db = GameBackendServiceUtils.GetLocalDBProvider();

						if (db != null) 
						{
							string gamesparksPlayerID = null;

							try
							{
								// The first failure here, or in the stored-ID branch, lands in the
								// outer catch below and is only logged. Sign-in still counts as
								// successful.
								gamesparksPlayerID = response.BaseData.GetString("userId");

								// Only the first successful sign-in writes the ID. Later sign-ins
								// compare against it and never overwrite it.
								if (!db.HasKey("gamesparksPlayerID"))
								{
									try
									{
										GameBackendService.Log("Saving GameSparks Player ID to the local database. Player ID is: " + gamesparksPlayerID);

										db.SetString("gamesparksPlayerID", gamesparksPlayerID, true);
									}
									catch (Exception e)
									{
										GameBackendService.Log("Could not save GameSparks Player ID to the local database. Response was: " + response.JSONString + " Error details: " + e.Message);
									}
								}
								else
								{
									var storedGamesparksPlayerID = db.GetString("gamesparksPlayerID", null);
									GameBackendService.Log("Stored GameSparks Player ID is: " + storedGamesparksPlayerID);

									// A mismatch is logged but does not stop the flow.
									if (storedGamesparksPlayerID != gamesparksPlayerID)
									{
										GameBackendService.Log("GameSparks Player ID found in the response is: " + gamesparksPlayerID);
										GameBackendService.Log("Stored GameSparks Player ID is different from the one found in the response. This is not normal.");
										// to be on the safe side, proceed anyway
									}
								}
							}
							catch (Exception e)
							{
								GameBackendService.Log("Could not read GameSparks Player ID from the response. Response was: " + response.JSONString + " Error details: " + e.Message);
							}
						}

						// The mapping request is only started here. _onSuccess runs before its
						// response arrives and does not depend on whether it succeeds.
						_setServogramUserIDMapping(db);

						_onSuccess();
					}
					else
					{
						GameBackendService.Log("Authentication failed! Error details: " + response.Errors.JSON);
						_onError(new GameBackendServiceException("Authentication failed! Error details: " + response.Errors.JSON, response.Errors.JSON));
					}
				});
		}

		/// <summary>
		/// The gamesparksServogramMappingSucceeded flag is set only after the backend confirms the
		/// mapping. Until then, every sign-in sends the request again. With a null store the flag
		/// can never be read or saved, so the request is sent on every sign-in.
		/// </summary>
		private void _setServogramUserIDMapping(IPersistencyService db)
		{
			//first check whether gamesparksServogramMappingSucceeded is true
			if (db != null)
			{
				var mappingSucceeded = db.GetBool("gamesparksServogramMappingSucceeded", false);
				if (mappingSucceeded)
				{
					// Player is already mapped before for Servogram User
					// Nothing to do.
					GameBackendService.Log("GameSparks Player is already mapped with Servogram User");
					return;
				}
				else
				{
					GameBackendService.Log("GameSparks Player is not mapped with Servogram User yet. This will be done now (for the first and only time).");
				}
			}
			else
			{
				GameBackendService.Log("Could not verify whether GameSparls Player is mapped with Servogram user or not; so will do the mapping just to be sure.");
			}

			// do the mapping
			var servogramUserID = GameBackendServiceUtils.GetServogramUserID();
			// Returning without setting the flag leaves the mapping to be tried again on the next
			// sign-in.
			if (servogramUserID == null)
			{
				GameBackendService.Log("Failed to map Servogram User ID with the GameSparks ID. Will try next time.");
				return;
			}
			new LogEventRequest()
				.SetEventKey("mapUserWithServogram")
				.SetEventAttribute("servogramUserID", servogramUserID)
				.Send(response => 
					{
						if (!response.HasErrors)
						{
							GameBackendService.Log("Successfully mapped Servogram User ID with the GameSparks ID. Response: " + response.JSONString);

							if (db != null)
							{
								db.SetBool("gamesparksServogramMappingSucceeded", true, true);
							}
							else
							{
								GameBackendService.Log("DB is not ready; so cannot save the mapping status.");
							}
						}
						else
						{
							GameBackendService.Log("Failed to map Servogram User ID with the GameSparks ID due to an error from the backend. Error details: " + response.Errors.JSON);
						}
					});
		}

		/// <summary>
		/// Reports through onSuccess(isActive, reason). The reason is passed only for an inactive
		/// player, and only backend or precondition failures go to onError.
		/// </summary>
		public void IsPlayerActive(Action<bool, string> onSuccess, Action<GameBackendServiceException> onError)
		{
			if (!IsAuthenticated)
			{
				onError(new GameBackendServiceException("Device must be authenticated before checking whether the user is active or not."));
				return;
			}

			var servogramUserID = GameBackendServiceUtils.GetServogramUserID();
			if (servogramUserID == null)
			{
				onError(new GameBackendServiceException("Failed to tell whether the player is active or not; because Servogram User ID is null."));
				return;
			}
			new LogEventRequest()
				.SetEventKey("isPlayerActive")
				.SetEventAttribute("servogramUserID", servogramUserID)
				.Send(response => 
					{
						if (!response.HasErrors)
						{
							var isActive = response.ScriptData.GetGSData("result").GetGSData("data").GetBoolean("isActive");

							// A missing isActive value counts as inactive, and the reason is then
							// read from the same data object, possibly as null.
							if (isActive.GetValueOrDefault(false))
							{
								onSuccess(true, null);
							}
							else
							{
								var reason = response.ScriptData.GetGSData("result").GetGSData("data").GetString("reason");

								onSuccess(false, reason);
							}
						}
						else
						{
							onError(new GameBackendServiceException("Failed to tell whether the player is active or not due to an error from the backend. Error details: " + response.Errors.JSON,
								response.Errors.JSON));
						}
					});
		}
	}
}
