/*
 * Registers the device's push ID with the GameSparks backend and hands back the registration ID
 * the backend returns. It first checks authentication and the user ID from
 * GameBackendServiceUtils, failing through onError without sending. It then sends a
 * pushNotificationsRegisterClient event with the user ID, the platform and the push ID.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Core;

namespace BrataRen.Framework.Services.GameBackend.PushNotification.GameSparks {
    public class GameSparksPushNotification: IPushNotification {
        public GameSparksPushNotification():base() {}

        public void RegisterClient(string pushId, Action<string> onSuccess, Action<GameBackendServiceException> onError) {
            if (!GS.Authenticated) {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            string servogramUserID = GameBackendServiceUtils.GetServogramUserID();

            if (servogramUserID == null) {
                onError(new GameBackendServiceException("Failed to register the client for push notifications, because Servogram User ID could not be get from the user service."));
                return;
            }

            LogEventRequest request = new LogEventRequest();
            request.SetEventKey("pushNotificationsRegisterClient")
                   .SetEventAttribute("servogramUserID", servogramUserID)
                   .SetEventAttribute("clientPlatform", GameBackendServiceUtils.GetPlatform())
                   .SetEventAttribute("pushID", pushId)
                   .Send((response) => {
                      if (!response.HasErrors) {
                          try {
                              // Reads result.data.registrationId from the reply; an exception
                              // during that read is reported through onError.
                              onSuccess(response.ScriptData.GetGSData("result").GetGSData("data").GetString("registrationId"));
                          }
                          catch (Exception e) {
                              onError(new GameBackendServiceException("Could not read response of RegisterClient. Error details: " + e.Message));
                          }
                      }
                      else {
                          // Backend errors pass the raw error JSON both in the message and as its
                          // own argument.
                          onError(new GameBackendServiceException("Could not register the client for push notifications. Error details: " + response.Errors.JSON, response.Errors.JSON));
                      }
                   });
        }
    }
}
