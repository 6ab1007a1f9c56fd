/*
 * Forwards a refreshed push token from onTokenRefresh to the base class's OnTokenReceived handler.
 */
using UnityEngine;

namespace BrataRen.Framework.PushNotification
{
	public class PushNotificationServicePlatformAndroidListener : PushNotificationServiceListenerBase
	{
		public void onTokenRefresh( string refreshedToken )
		{
			OnTokenReceived( refreshedToken );
		}
	}
}
