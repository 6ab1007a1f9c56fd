/*
 * Provides an IPushNotification that does no work. Its lifecycle methods are empty and Register
 * only prints a Unity log line. The availability, registration and permission checks all return
 * false, and GetToken returns null.
 */
using BrataRen.Framework.Services;

namespace BrataRen.Framework.PushNotification
{
    public class PushNotificationServiceMock : IPushNotification, IProvider, IService
    {
        public PushNotificationServiceMock()
        {

        }

        public void Awake()
        {

        }

        public void Start()
        {

        }

        public void Destroy()
        {

        }

        public void Register()
        {
            UnityEngine.Debug.Log("[PushService] [Mock] Registering for push notification");
        }

        public bool IsRegistered()
        {
            return false;
        }

        public bool IsAvailable()
        {
            return false;
        }

        public bool HasPermission()
        {
            return false;
        }

        public string GetToken()
        {
            // Callers get no token from this implementation.
            return null;
        }
    }
}
