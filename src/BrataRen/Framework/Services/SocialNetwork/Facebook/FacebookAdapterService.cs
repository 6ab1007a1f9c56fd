/*
 * Wraps the Facebook Unity SDK as a service that initializes the SDK, logs the user in, checks
 * granted permissions, loads the user's own profile and friends, sends app requests and notifies
 * listeners of events. The main path runs Initialize, OnInitComplete, OnLoginCompleted,
 * CheckUserPermissions, LoadSelf, OnSelfRetrieved, LoadFriends and OnFriendsCompleted. That last
 * step stores the friends and fires LOGGED_IN. A bound flag kept in IDataStore tells a later
 * startup whether to log in again automatically. Each helper class starts its SDK request from its
 * constructor and routes the result to its success or failure callback, so creating one is what
 * sends the request.
 */
using Facebook.MiniJSON;
using Facebook.Unity;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.SocialNetwork.Facebook;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrataRen.Framework.Services.SocialNetwork.Facebook {

	public class FacebookAdapterService : IFacebook, IProvider, IFacebookScores, IFacebookPictures {
		/// <summary>
		/// When this flag is true and the network is reachable, OnInitComplete logs in again
		/// without the user asking.
		/// </summary>
		private const string FACEBOOK_BOUND_KEY = "facebookBound";

		/// <summary>
		/// Each event gets its own listener list, created on the first AddListener for that event.
		/// </summary>
		private readonly Dictionary<FacebookEvent, List<Action>> _listeners = new Dictionary<FacebookEvent, List<Action>>();

		public ScoreImplementation fbScore { get; set; }

		public PictureImplementation fbPicture { get; set; }

		/// <summary>
		/// These stay null until the profile and friends loads finish. GetFriend checks for null,
		/// and ScoreImplementation treats null friends as an empty list.
		/// </summary>
		private FBUser[] _friends;
		private FBUser _self;

		private bool detailedProfileFlag;

		/// <summary>
		/// The constructor makes these non-null. An empty array makes the matching HasEvery check
		/// pass for any set of granted permissions.
		/// </summary>
		private string[] READ_PERMISSIONS;
		private string[] PUBLISH_PERMISSIONS;

		public FacebookAdapterService(string[] readPermissions = null, string[] publishPermissions = null) {
			if (readPermissions != null) {
				READ_PERMISSIONS = readPermissions;
			} else {
				READ_PERMISSIONS = new string[0];
			}

			if (publishPermissions != null) {
				PUBLISH_PERMISSIONS = publishPermissions;
			} else {
				PUBLISH_PERMISSIONS = new string[0];
			}

			fbScore = new ScoreImplementation();
			fbPicture = new PictureImplementation();

			// The stored value must be a boxed bool, because the cast throws otherwise. When
			// present, it selects the detailed /me query in GetMe.
			if (BrataRen.Framework.Context.Context.GetInstance().ContainsData("FacebookAdapterService", "FacebookDetailedProfileFlag")) {
				detailedProfileFlag = (bool)BrataRen.Framework.Context.Context.GetInstance().GetData("FacebookAdapterService", "FacebookDetailedProfileFlag");
			} else {
				detailedProfileFlag = false;
			}
		}

		public void Awake() {
		}

		public void Start() {
		}

		public void Destroy() {
		}

		public void Initialize() {
			Debug.Log("[FB] Initing...");
			FB.Init(OnInitComplete, null, null);
		}

		public void Login(Action success, Action<bool> failure) {
			if (!FB.IsInitialized) {
				Debug.Log("[FB] Not yet initialized. Will init again!");
				// This path does not go through OnInitComplete, so it fires INIT_COMPLETE itself
				// and then retries the login.
				FB.Init(delegate {
					TriggerListeners(FacebookEvent.INIT_COMPLETE);
					Login(success, failure);
				}, null, null);
				return;
			}
			new LoginWithReadPermissions(READ_PERMISSIONS,
				delegate {
					GetDataService().SetBool(FACEBOOK_BOUND_KEY, true, false);
					OnLoginCompleted(success, failure);
				},
				delegate {
					// The failure argument is false when the read-permission login failed.
					// CheckUserPermissions passes true only when the publish login fails after the
					// read permissions are already held.
					failure(false);
				}
			);
		}

		public void Logout(Action success, Action failure) {
			FB.LogOut();
			// Clearing the flag stops OnInitComplete from logging in automatically on the next
			// start. success runs synchronously.
			GetDataService().SetBool(FACEBOOK_BOUND_KEY, false, false);
			TriggerListeners(FacebookEvent.LOGGED_OUT);
			success();
		}

		public bool IsFacebookBound() {
			return GetDataService().GetBool(FACEBOOK_BOUND_KEY, false);
		}

		public bool IsLoggedIn() {
			return FB.IsLoggedIn;
		}

		public FBUser GetMe() {
			return _self;
		}

		public void UpdateFBScore() {
			TriggerListeners(FacebookEvent.SCORE_UPDATE);
		}

		public FBUser GetFriend(string id) {
			// The null test in the loop condition makes the method return null when friends have
			// not loaded yet.
			for (int i = 0; _friends != null && i < _friends.Length; i++) {
				if (_friends[i].Id == id) {
					return _friends[i];
				}
			}
			return null;
		}

		public FBUser[] GetFriends() {
			return _friends;
		}

		public void AddListener(FacebookEvent anEvent, Action listener) {
			if (!_listeners.ContainsKey(anEvent)) {
				_listeners.Add(anEvent, new List<Action>());
			}
			_listeners[anEvent].Add(listener);
		}

		public void RemoveListener(FacebookEvent anEvent, Action listener) {
			if (_listeners.ContainsKey(anEvent) && _listeners[anEvent].Contains(listener)) {
				_listeners[anEvent].Remove(listener);
			}
		}

		public string GetCurrentAccessToken() {
			// Returns null when there is no current token.
			return AccessToken.CurrentAccessToken?.TokenString;
		}

		public void RefreshFriends() {
			if (!IsLoggedIn())
				return;
			// Reloads the profile and then the friends only when every configured permission is
			// granted. If permissions are missing or the request fails, nothing happens.
			new Permissions(
				delegate (string[] userPermissions) {
					if (HasEveryReadPermission(userPermissions) && HasEveryPublishPermission(userPermissions)) {
						LoadSelf();
					}
				},
				delegate () {
				});
		}

		public void SendAppRequest(string message, string[] friendIds = null, object payload = null, object[] filters = null, string[] excludeIds = null, Action<string[]> onComplete = null, Action onFail = null) {
			// Arrays are copied into lists, the payload is serialized to JSON and sent as the
			// request data, and null arguments are passed through as null.
			FB.AppRequest(message, friendIds != null ? new List<string>(friendIds) : null, filters != null ? new List<object>(filters) : null, excludeIds != null ? new List<string>(excludeIds) : null, null, payload != null ? Json.Serialize(payload) : null, null, response => {
				// A null response, a cancelled response, error text, or an empty or missing
				// recipient list all count as failure.
				if (response == null || response.Cancelled || !string.IsNullOrEmpty(response.Error) || response.To == null || !response.To.Any()) {
					if (onFail != null) {
						// Exceptions thrown by the caller's callbacks are logged here and are not
						// passed on into the SDK callback.
						try {
							onFail();
						} catch (Exception e) {
							Debug.Log("[FB] AppRequest failed and callback also got exception: " + e.Message);
						}
					}
				} else {
					if (onComplete != null) {
						try {
							onComplete(response.To.ToArray());
						} catch (Exception e) {
							Debug.Log("[FB] AppRequest completed but callback got exception: " + e.Message);
						}
					}
				}
			});
		}

		public void SendAppInvite(string appLinkUrl, string previewImageUrl, FacebookDelegate<IAppInviteResult> callback = null) {
			FB.Mobile.AppInvite(new Uri(appLinkUrl), new Uri(previewImageUrl), callback);
		}

		private void TriggerListeners(FacebookEvent anEvent) {
			if (!_listeners.ContainsKey(anEvent))
				return;
			// Dispatch works on a copy, so a listener can add or remove listeners while the event
			// is being fired.
			var listenersCopy = new List<Action>();
			listenersCopy.AddRange(_listeners[anEvent]);
			for (int i = 0; i < listenersCopy.Count; i++) {
				listenersCopy[i]();
			}
		}

		/* CALLBACKS */

		private void OnInitComplete() {
			Debug.Log("[FB] Init completed");
			TriggerListeners(FacebookEvent.INIT_COMPLETE);
			if (!IsLoggedIn()) {
				Debug.Log("[FB] User is not logged in");
				// An automatic login happens only for a user who bound before and has network
				// access. Otherwise the user stays logged out.
				if (GetDataService().GetBool(FACEBOOK_BOUND_KEY, false) && Application.internetReachability != NetworkReachability.NotReachable) {
					Debug.Log("[FB] Will login");
					Login(
						delegate () {
						}, delegate (bool hasReadPerm) {
							Debug.LogError("[FB] Facebook failed to log in. Has read permissions: " + hasReadPerm);
							OnError();
						}
					);
				}
				return;
			}
			// A session is already active, so the flow goes straight to the permission check and
			// the profile and friends loads.
			OnLoginCompleted(
				delegate {
				},
				delegate (bool hasReadPerm) {
					Debug.LogError("[FB] Facebook failed to log in. Has read permissions: " + hasReadPerm);
					OnError();
				}
			);
		}

		private void OnLoginCompleted(Action success, Action<bool> failure) {
			Debug.Log("[FB] Login complete: " + success);
			CheckUserPermissions(success, failure);
		}

		private void LoadSelf() {
			new GetMe(OnSelfRetrieved, OnError, detailedProfileFlag);
		}

		private void OnSelfRetrieved(FBUser self) {
			_self = self;
			LoadFriends();
		}

		private void LoadFriends() {
			new GetFriends(OnFriendsCompleted, OnError);
		}

		private void OnError() {
			Debug.LogError("There was an error in Facebook Provider.");
			TriggerListeners(FacebookEvent.FACEBOOK_PROVIDER_ERROR);
		}

		private void OnFriendsCompleted(FBUser[] friends) {
			_friends = friends;
			TriggerListeners(FacebookEvent.LOGGED_IN);
		}

		private void CheckUserPermissions(Action success, Action<bool> failure) {
			new Permissions(
				delegate (string[] userPermissions) {
					// success runs before LoadSelf completes, so GetMe() and GetFriends() can
					// still hold older values, or null, inside that callback.
					if (HasEveryReadPermission(userPermissions) && HasEveryPublishPermission(userPermissions)) {
						success();
						LoadSelf();
					} else if (HasEveryReadPermission(userPermissions)) {
						// Waits one second through LeanTween before asking for publish
						// permissions. On success the flow goes back through OnLoginCompleted and
						// checks the permissions again.
						LeanTween.delayedCall(1f, () => {
							new LoginWithPublishPermissions(PUBLISH_PERMISSIONS,
								delegate {
									GetDataService().SetBool(FACEBOOK_BOUND_KEY, true, false);
									OnLoginCompleted(success, failure);
								},
								delegate {
									Debug.LogError("[FB] Facebook failed to log in. No read permissions. ");
									OnError();
									failure(true);
								}
							);
						});
					} else {
						// No read permissions are granted, so the flow asks for them again. This
						// repeats until every permission is granted or a login fails.
						new LoginWithReadPermissions(READ_PERMISSIONS,
							delegate {
								GetDataService().SetBool(FACEBOOK_BOUND_KEY, true, false);
								OnLoginCompleted(success, failure);
							},
							delegate {
								Debug.LogError("[FB] Facebook failed to log in. No read permissions. ");
								OnError();
								failure(false);
							}
						);
					}
				},
				OnError
			);
		}

		private bool HasEveryReadPermission(string[] userPermissions) {
			var hasEveryPerm = true;
			foreach (var readPermission in READ_PERMISSIONS) {
				if (!ArrayContains(userPermissions, readPermission)) {
					hasEveryPerm = false;
					break;
				}
			}
			return hasEveryPerm;
		}

		private bool HasEveryPublishPermission(string[] userPermissions) {
			var hasEveryPerm = true;
			foreach (var publishPermission in PUBLISH_PERMISSIONS) {
				if (!ArrayContains(userPermissions, publishPermission)) {
					hasEveryPerm = false;
					break;
				}
			}
			return hasEveryPerm;
		}

		/// <summary>
		/// Uses string equality. The null slots that ReadPermissions writes for permissions that
		/// are not granted never match a non-null permission name.
		/// </summary>
		private static bool ArrayContains(IList<string> userPermissions, string permission) {
			for (int i = 0; i < userPermissions.Count; i++) {
				if (userPermissions[i] == permission)
					return true;
			}
			return false;
		}

		private IDataStore GetDataService() {
			return ServiceLocator.Instance.GetService<IDataStore>();
		}

	}

	/* HELPER CLASSES */

	internal class GetFriends {
		private readonly Action _failureCallback;
		private readonly Action<FBUser[]> _successCallback;

		public GetFriends(Action<FBUser[]> success, Action failure) {
			_successCallback = success;
			_failureCallback = failure;
			FB.API("me/friends", HttpMethod.GET, Callback);
		}

		private void Callback(IGraphResult fbResult) {
			if (fbResult.Error == null) {
				// Expects a "data" list of objects that each hold "id" and "name"; the casts throw
				// if the response has another shape. RawData is left null for friends.
				var results = (IDictionary)Json.Deserialize(fbResult.RawResult);
				var fbPlayers = (IList)results["data"];
				var res = new FBUser[fbPlayers.Count];
				for (int i = 0; i < fbPlayers.Count; i++) {
					var fbPlayer = (IDictionary)fbPlayers[i];
					res[i] = new FBUser() { Id = (string)fbPlayer["id"], Name = (string)fbPlayer["name"] };
				}
				_successCallback(res);
			} else {
				_failureCallback();
			}
		}
	}

	internal class GetMe {
		private readonly Action _failureCallback;
		private readonly Action<FBUser> _successCallback;

		public GetMe(Action<FBUser> success, Action failure, bool i_detailed = false) {
			_successCallback = success;
			_failureCallback = failure;
			if (!i_detailed) {
				FB.API("/me", HttpMethod.GET, Callback);
			} else {
				// RawData keeps the whole response, so callers can read these extra fields after
				// the fields are parsed here.
				FB.API("/me?fields=id,cover,name,first_name,middle_name,last_name,age_range,link,gender,locale,picture,timezone,updated_time,verified,currency,installed,install_type,is_shared_login,email", HttpMethod.GET, Callback);
			}
		}

		private void Callback(IGraphResult fbResult) {
			if (fbResult.Error == null) {
				var fbPlayer = (IDictionary)Json.Deserialize(fbResult.RawResult);
				FBUser fbUser = new FBUser() { Id = (string)fbPlayer["id"], Name = (string)fbPlayer["name"], RawData = fbResult.RawResult };
				_successCallback(fbUser);
			} else {
				_failureCallback();
			}
		}
	}

	public class LoginWithPublishPermissions {
		private readonly Action _failureCallback;
		private readonly Action _successCallback;

		public LoginWithPublishPermissions(string[] scope, Action success, Action failure) {
			_successCallback = success;
			_failureCallback = failure;
			FB.LogInWithPublishPermissions(scope, AuthCallback);
		}

		private void AuthCallback(ILoginResult result) {
			// Success requires both no error and an active session afterwards; a cancelled dialog
			// therefore goes to failure.
			if (result.Error == null && FB.IsLoggedIn) {
				_successCallback();
			} else {
				_failureCallback();
			}
		}
	}

	public class LoginWithReadPermissions {
		private readonly Action _failureCallback;
		private readonly Action _successCallback;

		public LoginWithReadPermissions(string[] scope, Action success, Action failure) {
			_successCallback = success;
			_failureCallback = failure;
			FB.LogInWithReadPermissions(scope, AuthCallback);
		}

		private void AuthCallback(ILoginResult result) {
			if (result.Error == null && FB.IsLoggedIn) {
				_successCallback();
			} else {
				_failureCallback();
			}
		}
	}

	public class Permissions {
		private readonly Action _failureCallback;
		private readonly Action<string[]> _successCallback;

		public Permissions(Action<string[]> success, Action failure) {
			_successCallback = success;
			_failureCallback = failure;
			FB.API("/me/permissions", HttpMethod.GET, Callback);
		}

		private void Callback(IGraphResult result) {
			if (result.Error == null) {
				var permissions = ReadPermissions(result);
				_successCallback(permissions);
			} else {
				_failureCallback();
			}
		}

		private string[] ReadPermissions(IGraphResult fbResult) {
			var results = (IDictionary)Json.Deserialize(fbResult.RawResult);
			var permissions = (IList)results["data"];
			var res = new string[permissions.Count];
			for (int i = 0; i < permissions.Count; i++) {
				var permission = (IDictionary)permissions[i];
				// A permission that is not granted leaves a null slot, so the array length always
				// equals the number of entries in "data".
				res[i] = (string)permission["status"] == "granted" ? (string)permission["permission"] : null;
			}
			return res;
		}
	}

}
