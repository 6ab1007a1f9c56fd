/*
 * Defines the call that registers this client's push ID with the backend and reports a string on
 * success. It also holds the event name and the attribute keys for the push ID, platform and
 * registration ID.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.PushNotification
{
    public interface IPushNotificationRemoteAdapter
    {
        void RegisterClient( String pushId, Action<String> onSuccess, Action<GameBackendServiceException> onError );
    }

    public static class PushNotificationGBSModuleConsts
    {
        public static class GSEvent
        {
            public const String REGISTER_CLIENT                          = "pushNotificationsRegisterClient";
            public const String REGISTER_CILENT__ATTR__PUSH_ID             = "pushID";
            public const String REGISTER_CLIENT__ATTR__PLATFORM          = "clientPlatform";
            public const String REGISTER_CLIENT__ATTR__REGISTRATION_ID   = "registrationId";
        }

    }
}
