/*
 * Each call returns a new Android push-notification implementation, with no platform check.
 */
using UnityEngine;

namespace BrataRen.Framework.PushNotification
{
    public static class PushNotificationService
    {
        public static IPushNotification GetPlatformService()
        {
            return new PushNotificationServicePlatformAndroid();
        }
    }
}
