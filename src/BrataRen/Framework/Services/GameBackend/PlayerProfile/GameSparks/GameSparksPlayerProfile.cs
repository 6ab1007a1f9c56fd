/*
 * Sets and reads the player's profile on the GameSparks backend through LogEvent requests. Both
 * operations follow the same sequence: require GS.Authenticated, obtain the user ID from the user
 * service found through ServiceLocator, then send an event carrying that ID and report the reply
 * through onSuccess or onError. Reading the profile turns the reply's playerData object into a
 * PlayerProfileData, with string dictionaries for ID mappings and segments.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Core;
using BrataRen.Framework.Services.UserService;

namespace BrataRen.Framework.Services.GameBackend.PlayerProfile.GameSparks
{
	public class GameSparksPlayerProfile: IPlayerProfile
	{
        public GameSparksPlayerProfile():base() { }

        /// <summary>
        /// Defaults to not requiring a unique name.
        /// </summary>
        public void SetDisplayName(string displayName, Action onSuccess, Action<GameBackendServiceException> onError) {
            SetDisplayName(displayName, false, onSuccess, onError);
        }

		public void SetDisplayName(string displayName, bool shouldBeUnique, Action onSuccess, Action<GameBackendServiceException> onError) {
			if (!GS.Authenticated) {
				onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
				return;
			}

            string servogramUserID = _getServogramUserID();

            // Checked before the request is built, so no event is sent without an ID.
            if (servogramUserID == null) {
                onError(new GameBackendServiceException("Failed to set display name " + displayName + ", because Servogram User ID could not be get from the user service."));
                return;
            }

			LogEventRequest request = new LogEventRequest();
			if (request != null) {
                request.SetEventKey("setDisplayName")
                       .SetEventAttribute("servogramUserID", servogramUserID)
                       .SetEventAttribute("displayName", displayName)
                       .SetEventAttribute("shouldBeUnique", shouldBeUnique ? 1 : 0)
					   .Send((response) => {
						   if (!response.HasErrors) {
                               // No data comes back; success only means the backend accepted the
                               // name.
                               onSuccess();
						   }
						   else {
                               onError(new GameBackendServiceException("Could not set display name " + displayName + ". Error details: " + response.Errors.JSON, response.Errors.JSON));
						   }
					   });
			}
			else {
				onError(new GameBackendServiceException("Could not create a new LogEventRequest instance for SetDisplayName."));
			}
		}

        /// <summary>
        /// Fetches display name, country, ID mappings and segments in one getData event.
        /// </summary>
        public void GetPlayerProfileData(Action<PlayerProfileData> onSuccess, Action<GameBackendServiceException> onError) {
			if (!GS.Authenticated) {
				onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
				return;
			}

            string servogramUserID = _getServogramUserID();

            if (servogramUserID == null) {
                onError(new GameBackendServiceException("Failed to get profile data, because Servogram User ID could not be get from the user service."));
                return;
            }

			LogEventRequest request = new LogEventRequest();
			if (request != null) {
                request.SetEventKey("getData")
                       .SetEventAttribute("servogramUserID", servogramUserID)
                       .Send((response) => {
                if (!response.HasErrors) {
                    // Expects ScriptData.result.data.playerData holding displayName, country and
                    // the idMappings and segments objects.
                    GSData playerData = response.ScriptData.GetGSData("result").GetGSData("data").GetGSData("playerData");

                    Dictionary<string, string> idMappings = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, object> data in playerData.GetGSData("idMappings").BaseData) {
                        // Each value is converted with ToString, so numbers or nested objects
                        // arrive as their text form.
                        idMappings.Add(data.Key, data.Value.ToString());
                    }

                    Dictionary<string, string> segments = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, object> data in playerData.GetGSData("segments").BaseData) {
                        segments.Add(data.Key, data.Value.ToString());
                    }

                    PlayerProfileData profileData = new PlayerProfileData(playerData.GetString("displayName"), playerData.GetString("country"), idMappings, segments);
                    onSuccess(profileData);
                }
                else {
                    onError(new GameBackendServiceException("Could not get data from the backend. Error details: " + response.Errors.JSON, response.Errors.JSON));
                }
            });
			}
			else {
				onError(new GameBackendServiceException("Could not create a new LogEventRequest instance for GetPlayerProfileData."));
			}
		}

        /// <summary>
        /// Returns null after logging the message when the lookup or GetUserID throws; callers turn
        /// null into an onError.
        /// </summary>
        private string _getServogramUserID() {
            string servogramUserID = null;
            try {
                IUserService userService = ServiceLocator.Instance.GetService<IUserService>();
                servogramUserID = userService.GetUserID();
            }
            catch (Exception e) {
                GameBackendService.Log("Could not get the Servogram User ID from the UserService. Error details: " + e.Message);
            }
            return servogramUserID;
        }
	}
}
