/*
 * Push-notification adapter that succeeds without any backend call.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Core;

namespace BrataRen.Framework.Services.GameBackend.PushNotification.Mock {
    public class MockPushNotification: IPushNotification {

        /// <summary>
        /// Fixed ID that every RegisterClient call reports.
        /// </summary>
        public const string RegistrationId = "MockRegistrationIdFromClient";

        public MockPushNotification():base() {}

        public void RegisterClient(string pushId, Action<string> onSuccess, Action<GameBackendServiceException> onError) {
            // pushId is ignored and onSuccess runs synchronously; onError is never called.
            onSuccess(RegistrationId);
        }
    }
}
