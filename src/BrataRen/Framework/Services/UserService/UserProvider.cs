/*
 * Provides a user id that persists across runs through an injected IDataStore, along with the
 * advertising id and the Unity device id. The id is an MD5 hash of the Android id read through a
 * plugin, or of a random GUID when that id is unusable. RegisterProvider must be called before
 * Start. Without a provider nothing is read or stored, IsFirstRun stays false, and GetUserID
 * generates an id that lasts only for the current run.
 */
using BrataRen.Framework.Services.Database;
using System;
using UnityEngine;

namespace BrataRen.Framework.Services.UserService {
	public class UserProvider : IUserService, IProvider, IHasOPDependency<IDataStore>, BrataRen.Framework.Services.User.IUserService {
		private const string USERSERVICE_USERID_KEY = "userService_UserId";

		private string userId;
		private bool started;
		private bool firstRun;

		private IDataStore provider;

		public void Awake() {
		}

		public void Start() {
			StartWithDataProvider();
			started = true;
		}

		public void Destroy() {
		}

		public void RegisterProvider(IDataStore i_provider) {
			provider = i_provider;
		}

		private void StartWithDataProvider() {
			if (provider != null) {
				// IsFirstRun is true only when the key has never been stored.
				if (provider.HasKey(USERSERVICE_USERID_KEY)) {
					userId = provider.GetString(USERSERVICE_USERID_KEY, string.Empty);
					Debug.Log("[UserService] Read userId from database: " + userId);
					firstRun = false;
				} else {
					firstRun = true;
				}

				// An empty stored id, or one equal to a specific fixed value, is replaced with a
				// new one. The id is then always written back.
				if (string.IsNullOrEmpty(userId) || userId == "521214d453fe36d20ac094dec9916bbd") {
					userId = GenerateUserId();
				}

				provider.SetString(USERSERVICE_USERID_KEY, userId, true);
			}
		}

		public string GetUserID() {
			if (string.IsNullOrEmpty(userId)) {
				userId = GenerateUserId();
			}
			return userId;
		}

		public string GetIDFA() {
			return GetAndroidIDFA();
		}

		private string GetiOSIDFA() {
			return string.Empty;
		}

		private string GetAndroidIDFA() {
			try {
				var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				var client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
				var adInfo = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
				var adId = adInfo.Call<string>("getId").ToString();
				var trackingEnabled = adInfo.Call<Boolean>("isLimitAdTrackingEnabled");
				// The advertising id is returned only when limited ad tracking is off; otherwise
				// the result is an empty string.
				if (!trackingEnabled) {
					return adId;
				}
			} catch (Exception ex) {
				Debug.LogError("[UserProvider] Error getting Android IDFA: " + ex.Message);
				return string.Empty;
			}

			return string.Empty;
		}

		private string GenerateUserId() {
			string guidResult = null;
			var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			var pluginClass = new AndroidJavaClass("com.brataren.utilitylibrary.Utilities");
			guidResult = pluginClass.CallStatic<string>("GetAndroidID", currentActivity);
			// Null, empty or one specific plugin value falls back to a GUID. Both sources are
			// hashed, so the id always has the same hash format.
			if (guidResult == null || guidResult == string.Empty || guidResult == "cd9e459ea708a948d5c2f5a6ca8838cf") {
				guidResult = Guid.NewGuid().ToString();
			}
			string result = MD5Tool.CalculateMD5Hash(guidResult);
			Debug.Log("[UserService] Generated Id for user: " + result);
			return result;
		}

		public bool IsFirstRun() {
			return firstRun;
		}

		public bool IsFirstInstall() {
			return IsFirstRun();
		}

		public string GetDeviceID() {
			return SystemInfo.deviceUniqueIdentifier;
		}

	}
}
