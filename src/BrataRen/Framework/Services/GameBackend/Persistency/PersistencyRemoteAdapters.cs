/*
 * Defines the adapter for storing string data by key on the backend, along with the event and
 * attribute names it uses. Get, set, partial set and clear each come as a pair of overloads: one
 * takes an explicit namespace and the other does not. The adapter also carries a settable
 * Namespace property. Every operation reports through a success callback and a
 * GameBackendServiceException callback. Set and clear succeed with a plain Action, while get hands
 * back strings.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.Persistency
{
    public interface IPersistencyRemoteAdapter
    {
        String Namespace { get; set; }
        void GetData( String i_dataKey, Action<String, String> i_onSuccess, Action<GameBackendServiceException> i_onError );
        /// <summary>
        /// The namespaced overload's success callback takes three strings, one more than the plain
        /// overload's two.
        /// </summary>
        void GetData( String i_dataKey, String dataNamespace, Action<String, String, String> i_onSuccess, Action<GameBackendServiceException> i_onError );
        void SetData( String i_dataKey, String i_dataValue, Action i_onSuccess, Action<GameBackendServiceException> i_onError );
        void SetData( String i_dataKey, String i_dataValue, String i_dataNamespace, Action i_onSuccess, Action<GameBackendServiceException> i_onError );
        /// <summary>
        /// SetDataPartially has the same shape as SetData but is a separate operation with its own
        /// event name.
        /// </summary>
        void SetDataPartially( String i_dataKey, String i_dataValue, Action i_onSuccess, Action<GameBackendServiceException> i_onError );
        void SetDataPartially( String i_dataKey, String i_dataValue, String i_dataNamespace, Action i_onSuccess, Action<GameBackendServiceException> i_onError );
        void ClearData( String i_dataKey, Action i_onSuccess, Action<GameBackendServiceException> i_onError );
        void ClearData( String i_dataKey, String i_dataNamespace, Action i_onSuccess, Action<GameBackendServiceException> i_onError );
        /// <summary>
        /// Sends a Facebook access token and, on success, passes back a dictionary of string keys
        /// to string values.
        /// </summary>
        void SyncDataWithFacebookAuth( String i_accessToken, Action<Dictionary<String,String>> i_onSuccess, Action<GameBackendServiceException> i_onError );

    }

    public static class PersistencyGBSModuleConsts
    {
        public static class  GSEvent
        {
            public const String SET_GAME_DATA                      = "setGameData";
            public const String GET_GAME_DATA                      = "getGameData";
            /// <summary>
            /// The key and value attribute names carry a GAME_DATA prefix rather than the name of
            /// one event.
            /// </summary>
            public const String GAME_DATA__ATTR__DATA_KEY          = "dataKey";
            public const String GAME_DATA__ATTR__DATA_VALUE        = "dataValue";
            public const String SET_GAME_DATA_PARTIALLY            = "setGameDataPartially";
            public const String SYNC_DATA_WITH_FACEBOOK_AUTH       = "syncDataWithFacebookAuth";
            public const String SYNC_DATA_WITH_FACEBOOK_AUTH__ATTR__ACCESS_TOKEN = "accessToken";
        }

    }
}
