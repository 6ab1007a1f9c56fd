/*
 * Declares the event names and attribute keys used by the common backend module. It also declares
 * the adapter contract for three remote calls: reading the server's UTC time, fetching application
 * settings by ID, and reading the client's IP. Each call reports success and failure through
 * separate callbacks, with failures carried as a GameBackendServiceException. The callbackPayload
 * key appears for both the UTC and IP events, and those are the two calls that take an
 * i_callbackPayload argument.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.Common
{
    public static class CommonGBSModuleConsts
    {
        public static class GSEvent
        {
            public const String GET_CURRENT_SERVER_UTC                   = "getCurrentServerUTC";
            public const String GET_CURRENT_SERVER_UTC__ATTR__CALLBACKPAYLOAD = "callbackPayload";
            public const String GET_CURRENT_SERVER_UTC__ATTR__SERVER_UTC_AS_S = "serverUTCAsS";
            public const String GET_CURRENT_SERVER_UTC__ATTR__SERVER_UTC_AS_MS = "serverUTCAsMS";

            public const String GET_APPLICATION_SETTINGS                 = "commonGetApplicationSettings";
            public const String GET_APPLICATION_SETTINGS__ATTR__APPID    = "appID";
            public const String GET_APPLICATION_SETTINGS__ATTR__SETTINGS = "settings";

            public const String GET_CLIENT_IP                    = "getClientIP";
            public const String GET_CLIENT_IP__ATTR__CALLBACKPAYLOAD = "callbackPayload";
            public const String GET_CLIENT_IP__CLIENT_IP             = "clientIP";
        }
    }

    public interface ICommonRemoteAdapter
    {
        /// <summary>
        /// The success callback carries a String and two nullable doubles, so a handler has to cope
        /// with either time value being null.
        /// </summary>
        void GetCurrentServerUTC( String i_callbackPayload, Action< String, double?, double? > i_onSuccess, Action< GameBackendServiceException > i_onError );
        void GetApplicationSettings( String i_applicationID, Action<RemoteAppSettings> i_onSuccess, Action<GameBackendServiceException> i_onError );
        void GetClientIP( String i_callbackPayload, Action<String, String> i_onSuccess, Action<GameBackendServiceException> i_onError );
    }
}
