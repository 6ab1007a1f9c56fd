// Stand-in for the GameSparks SDK's requests (GameSparks.Api.Requests). No game server exists here:
// Send answers every request at once with a response that has errors, so callers take their error path.
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest
    {
        private string _eventKey;

        public LogEventRequest SetEventKey(string eventKey)
        {
            _eventKey = eventKey;
            return this;
        }

        /// <summary>
        /// The key and value are ignored here, while the real request sends them with the event as
        /// attributes; the other two overloads drop theirs too.
        /// </summary>
        public LogEventRequest SetEventAttribute(string key, string value)
        {
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, GSData value)
        {
            return this;
        }

        public void Send(Action<LogEventResponse> callback)
        {
            callback(new LogEventResponse(GSResponse.NoServer("LogEventRequest " + _eventKey)));
        }
    }

    public class DeviceAuthenticationRequest
    {
        public void Send(Action<AuthenticationResponse> callback)
        {
            callback(new AuthenticationResponse(GSResponse.NoServer("DeviceAuthenticationRequest")));
        }
    }

    public class FacebookConnectRequest
    {
        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            return this;
        }

        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool value)
        {
            return this;
        }

        public FacebookConnectRequest SetErrorOnSwitch(bool value)
        {
            return this;
        }

        public FacebookConnectRequest SetSwitchIfPossible(bool value)
        {
            return this;
        }

        public FacebookConnectRequest SetSyncDisplayName(bool value)
        {
            return this;
        }

        public void Send(Action<AuthenticationResponse> callback)
        {
            callback(new AuthenticationResponse(GSResponse.NoServer("FacebookConnectRequest")));
        }
    }
}
