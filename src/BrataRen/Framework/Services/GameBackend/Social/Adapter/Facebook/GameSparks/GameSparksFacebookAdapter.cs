/*
 * Links the device's GameSparks player to Facebook and fetches the player's game friends through
 * GameSparks, for the ISocialAdapter contract. Connect first runs local checks for a GameSparks
 * session, a device player ID, a Servogram user ID and a Facebook access token, and any failed
 * check reports synchronously through onError. It then sends a FacebookConnectRequest, and only if
 * that succeeds sends a "connectWithFacebook" log event whose script data fills in the returned
 * SocialUser. RequestGameFriendList sends a "getGameFriends" event and turns each friend entry
 * into a SocialUser. IsConnected is the only state these calls change, and it is set only inside
 * the final step of Connect.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;
using BrataRen.Framework.Services.SocialNetwork.Facebook;
using BrataRen.Framework.Services.UserService;

namespace BrataRen.Framework.Services.GameBackend.Social.Adapter.Facebook.GameSparks
{

    /// <summary>
    /// GameSparks implementation of Facebook service
    /// </summary>
    public class GameSparksFacebookAdapter : ISocialAdapter
    {
        /// <summary>
        /// Supplies the current Facebook access token used by Connect and the fbPicture value
        /// placed into the connected user's avatar URL.
        /// </summary>
        private IFacebook _facebook;

        // === Public ==========================

        public GameSparksFacebookAdapter(IFacebook facebook)
        {
            _facebook = facebook;
        }

        /// <summary>
        /// Stays false until a Connect call reaches the end of the "connectWithFacebook" event, and
        /// an error from that event sets it back to false.
        /// </summary>
        public bool IsConnected { get; private set; }

        /// <summary>
        /// It authenticates the device with Facebook. If the user was connected to his Facebook account
        /// before, GameSparks will make his current GameSparks account a Facebook account.
        /// </summary>
        public void Connect(Action<ISocialUser> onSuccess, Action<GameBackendServiceException> onError)
        {
            // Each precondition below reports through onError and returns before any request is
            // sent, so on these paths the callback runs synchronously inside Connect.
            if (!GS.Authenticated)
            {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            // Read up front because it is sent as an event attribute in the second request, and an
            // empty value stops the flow here rather than on the server.
            string deviceAuthPlayerID = GameBackendServiceUtils.GetGameSparksDeviceAuthPlayerID();

            if (string.IsNullOrEmpty(deviceAuthPlayerID))
            {
                onError(new GameBackendServiceException("Could not get the GameSparks player ID that is assigned to the device, so won't try to connect with Facebook."));
                return;
            }

            string servogramUserID = GameBackendServiceUtils.GetServogramUserID();

            if (string.IsNullOrEmpty(servogramUserID))
            {
                onError(new GameBackendServiceException
                ("Could not get the Servogram User ID, so won't try to connect with Facebook."));
                return;
            }

            // The same token is used twice: it authenticates the FacebookConnectRequest and is
            // sent again as an attribute of the follow-up event.
            string facebookUserAccessToken = _facebook.GetCurrentAccessToken();

            if (string.IsNullOrEmpty(facebookUserAccessToken))
            {
                onError(new GameBackendServiceException("Facebook user access token does not exist. Are you sure that Facebook is initialized properly?"));
                return;
            }

            // The flags ask GameSparks not to link the Facebook account to the current player. If
            // a player is already tied to that Facebook account, GameSparks switches to it without
            // treating the switch as an error. The display name is taken from Facebook.
            new global::GameSparks.Api.Requests.FacebookConnectRequest()
                .SetAccessToken(facebookUserAccessToken)
                .SetDoNotLinkToCurrentPlayer(true)
                .SetErrorOnSwitch(false)
                .SetSwitchIfPossible(true)
                .SetSyncDisplayName(true)
                .Send((response) =>
                {
                    // The callback runs when the response arrives. The onError call is wrapped so
                    // that an exception thrown by the caller's handler is logged instead of
                    // escaping into the GameSparks response handler.
                    if (response.HasErrors)
                    {
                        try
                        {
                            // Authentication with GameSparks failed
                            onError(new GameBackendServiceException
                            ("Could not authenticate GameSparks with Facebook. Error details: " + response.Errors.JSON,
                            response.Errors.JSON));
                        }
                        catch (Exception ex)
                        {
                            GameBackendService.Log("Could not run the onError method that is called after GameSparks Facebook authentication failed. Error details: " + ex.Message);
                        }

                        // Returning here means the second request is never sent and IsConnected
                        // keeps whatever value it had before.
                        return;
                    }

                    // User authenticated with GameSparks by Facebook access token

                    // Try to connect with Facebook by sending log event
                    new global::GameSparks.Api.Requests.LogEventRequest()
                        .SetEventKey("connectWithFacebook")
                        .SetEventAttribute("deviceAuthPlayerID", deviceAuthPlayerID)
                        .SetEventAttribute("servogramUserID", servogramUserID)
                        .SetEventAttribute("facebookUserAccessToken", facebookUserAccessToken)
                        .Send((innerResponse) =>
                        {
                            // A failure here means the FacebookConnectRequest succeeded but the
                            // server-side event did not, so the flag is cleared before reporting
                            // and callers see a disconnected state.
                            if (innerResponse.HasErrors)
                            {
                                IsConnected = false;

                                try
                                {
                                    onError(new GameBackendServiceException
                                    ("Could not connect Facebook account to GameSparks account. Error details: " + innerResponse.Errors.JSON,
                                    innerResponse.Errors.JSON));
                                }
                                catch (Exception ex)
                                {
                                    GameBackendService.Log("Could not run the onError method that is called after LogEventRequest for connectWithFacebook event failed. Error details: " + ex.Message);
                                }

                                return;
                            }

                            // Set before the user object is built, so the flag is already true
                            // when onSuccess runs.
                            IsConnected = true;


                            // Id and display name come from the outer FacebookConnectRequest
                            // response, not from the event response, and the user is marked online
                            // and not invited.
                            var user = new SocialUser(response.UserId, response.DisplayName,true,_facebook.fbPicture.ToString(),false);
                            try
                            {
                                // Walks result.data.socialUserData in the event's script data. If
                                // any level is missing, the lookup throws and is caught below,
                                // leaving SocialNetworkType null.
                                user.SocialNetworkType = innerResponse.ScriptData
                                                            .GetGSData("result")
                                                            .GetGSData("data")
                                                            .GetGSData("socialUserData")
                                                            .GetString("socialConnectionType");
                            }
                            catch (Exception ex)
                            {
                                GameBackendService.Log("Could not get the social connection type from " +
                                        "the 'connectWithFacebookRequest' response. Error details: " + ex.Message);
                            }

                            // Kept in a separate try from the type lookup so that one missing
                            // field does not stop the other from being read.
                            try
                            {
                                user.SocialNetworkUserId = innerResponse.ScriptData
                                                            .GetGSData("result")
                                                            .GetGSData("data")
                                                            .GetGSData("socialUserData")
                                                            .GetString("socialUserID");
                            }
                            catch (Exception ex)
                            {
                                GameBackendService.Log("Could not get the social user ID from " +
                                    "the 'connectWithFacebookRequest' response. Error details: " + ex.Message);
                            }

                            // Called even when both script data lookups failed, in which case the
                            // user carries only the id, name, avatar and flags.
                            onSuccess(user);
                        });
                });
        }

        /// <summary>
        /// It requests all friends from Facebook that also play the game.
        /// </summary>
        public void RequestGameFriendList(Action<ISocialUser[]> onSuccess, Action<GameBackendServiceException> onError)
        {
            // Same session check as in Connect, reported synchronously before any event is sent.
            if (!GS.Authenticated)
            {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            new global::GameSparks.Api.Requests.LogEventRequest()
                .SetEventKey("getGameFriends")
                .Send((response) =>
                {
                    // An error response passes the raw error JSON both inside the message and as
                    // the exception's second argument.
                    if (response.HasErrors) // If it has GameSparks side errors
                    {
                        try
                        {
                            onError(new GameBackendServiceException
                                ("Could not get the list of game friends. Error details: " + response.Errors.JSON,
                                response.Errors.JSON));
                        }
                        catch (Exception ex)
                        {
                            GameBackendService.Log
                                ("Could not run the onError method that is called after LogEventRequest for getGameFriends event failed. Error details: " + ex.Message);
                        }

                        return;
                    }
                    // Reads the list at result.data.friends of the event's script data, and this
                    // lookup sits outside any try in this callback.
                    List<GSData> friends = response.ScriptData.GetGSData("result").GetGSData("data")
                        .GetGSDataList("friends");

                    var friendsData = new List<ISocialUser>();

                    // Each entry is converted on its own, so an exception from one entry is
                    // swallowed and the loop moves on to the next.
                    foreach (GSData friendData in friends)
                    {
                        try
                        {
                            var user = SocialUser.GetSocialUserFromFriendData(friendData);

                            friendsData.Add(user);
                        }
                        catch (Exception) // Do nothing as it may throw exception for the friend if the friend data is wrongly set
                        {

                        }
                    }

                    // The array keeps the order of the server list, minus any entries whose
                    // conversion threw.
                    onSuccess(friendsData.ToArray());
                });
        }

        /// <summary>
        /// Share application with friends through social networks.
        /// </summary>
        /// <param name="options">Share options. The following option is supported: 
        /// * { string message }  - Message that user see by default when invitation dialog appear (if it possible). Default: ""
        /// </param>
        public void AppInvite(Dictionary<string, object> options = null, Action<string[]> onSuccess = null, Action<GameBackendServiceException> onError = null)
        {
            // This adapter never calls onSuccess. The error is sent only when a handler was
            // supplied, because all three parameters are optional.
            if (onError != null)
            {
                onError(new GameBackendServiceException("App invites are not supported by the GameSparks Facebook adapter."));
            }
        }
    }
}
