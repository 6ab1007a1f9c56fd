using System;

namespace BrataRen.Framework.Services.GameBackend {

	public class GameBackendServiceException : Exception {

		public string rawAsJSON;

		public GameBackendServiceException(string message)
			: base(message) {
		}

		public GameBackendServiceException(string i_message, string i_rawAsJSON)
			: base(i_message) {
			this.rawAsJSON = i_rawAsJSON;
		}
	}

	// Some simple methods to retrieve objects independent of the actual backend adapter used. To be used within the submodules whenever a method could not be shared on an abstract level.
	internal static class GameBackendServiceUtils {
		
		internal static BrataRen.Framework.Services.Database.IPersistencyService GetLocalDBProvider() {
			try {
				return ServiceLocator.Instance.GetService<BrataRen.Framework.Services.Database.IPersistencyService>();
			} catch (Exception e) {
				GameBackendService.Log("Could not get local database provider. Error details: " + e.Message);
			}
			return null;
		}

		internal static string GetGameSparksDeviceAuthPlayerID() {
			BrataRen.Framework.Services.Database.IPersistencyService persistency = GetLocalDBProvider();
			if (persistency == null) {
				GameBackendService.Log("Could not get GameSparks Device Auth Player ID; because local DB Provider is null.");
				return null;
			}
			return persistency.GetString("gamesparksPlayerID", null);
		}

		internal static string GetStoredDeviceID() {
			BrataRen.Framework.Services.Database.IPersistencyService persistency = GetLocalDBProvider();
			if (persistency == null) {
				GameBackendService.Log("Could not get the store device ID; because local DB Provider is null.");
				return null;
			}
			return persistency.GetString("gamesparksDeviceID", null);
		}

		internal static string GetServogramUserID() {
			try {
				return ServiceLocator.Instance.GetService<BrataRen.Framework.Services.User.IUserService>().GetUserID();
			} catch (Exception e) {
				GameBackendService.Log("Could not get the Servogram User ID from the UserService. Error details: " + e.Message);
			}
			return null;
		}

		//> Adapter specific calls
		internal static bool IsAvailable() {
			string gameBackendType = BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/gamebackend", "gameBackendAdapter").ToString();
			if (gameBackendType.Equals("Gamesparks")) {
				return GameSparks.Core.GS.Available;
			} else if (gameBackendType.Equals("Mock")) {
				return true;
			} else {
				throw new GameBackendServiceException("You should implement the 'GameBackendServiceUtils.IsAvailable' method for the " + gameBackendType + " adapter.");
			}
		}

		internal static bool IsAuthenticated() {
			string gameBackendType = BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/gamebackend", "gameBackendAdapter").ToString();
			if (gameBackendType.Equals("Gamesparks")) {
				return GameSparks.Core.GS.Authenticated;
			} else if (gameBackendType.Equals("Mock")) {
				return true;
			} else {
				throw new GameBackendServiceException("You should implement the 'GameBackendServiceUtils.IsAuthenticated' method for the " + gameBackendType + " adapter.");
			}
		}

		[System.Obsolete("Use GGPlatform and VelveTor.PlatformStr")]
		internal static string GetPlatform() {
#if UNITY_IOS
				return "ios";
#elif UNITY_ANDROID
				return "android";
#elif UNITY_EDITOR
				return "ios";
			#else
				return "undefined";
#endif
		}
		//< Adapter specific calls

	}
}
