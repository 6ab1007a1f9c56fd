/*
 * Facebook service contract built on the Facebook SDK for Unity, which also exposes score and
 * picture wrappers through IFacebookScores and IFacebookPictures. Login and Logout report through
 * callbacks, and a failed login passes a bool. GetMe, GetFriend and GetFriends return FBUser
 * values, RefreshFriends reloads the friend list, and GetCurrentAccessToken supplies the token
 * that calls such as SyncDataWithFacebookAuth take. Listeners are keyed by FacebookEvent.
 * SendAppRequest requires only a message; friend IDs, payload, filters, exclusions and callbacks
 * are optional. SendAppInvite reports through the SDK's FacebookDelegate.
 */
using System;
using Facebook.Unity;

namespace BrataRen.Framework.Services.SocialNetwork.Facebook
{
    /// <summary>
    /// Facebook service.
    /// </summary>
    public interface IFacebook : IProvider, IFacebookScores, IFacebookPictures
    {
        /// <summary>
        /// The facebook service initalization step.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Logins this facebook service.
        /// </summary>
        void Login(Action success, Action<bool> failure);

        /// <summary>
        /// Logout this facebook service.
        /// </summary>
        void Logout(Action success, Action failure);

        /// <summary>
        /// Determines whether the user is logged in to this facebook service.
        /// </summary>
        /// <returns><c>true</c> if is logged in; otherwise, <c>false</c>.</returns>
        bool IsLoggedIn();

        /// <summary>
        /// Returns the current user as an FBUser.
        /// </summary>
        /// <returns>FBUser representation of the current user.</returns>
        FBUser GetMe();

        /// <summary>
        /// Returns a friend with the specific facebook id. 
        /// </summary>
        /// <returns>FBUser representation of the friend</returns>
        /// <param name="id">Facebook ID of user</param>
        FBUser GetFriend(string id);

        /// <summary>
        /// Returns a list of FBUser objects that represent friends that logged into this game.
        /// </summary>
        /// <returns>Array of FBUser objects</returns>
        FBUser[] GetFriends();

        /// <summary>
        /// Adding a listener to a specific facebook event.
        /// </summary>
        void AddListener(FacebookEvent anEvent, Action listener);

        /// <summary>
        /// Removing a listener to a specific facebook event.
        /// </summary>
        void RemoveListener(FacebookEvent anEvent, Action listener);

        /// <summary>
        /// UpdateFBScore takes no arguments, so any score it sends comes from the implementation's
        /// own state and not from the caller.
        /// </summary>
        void UpdateFBScore();

        /// <summary>
        /// Gets the current access token.
        /// </summary>
        /// <returns>The current access token.</returns>
        string GetCurrentAccessToken();

        /// <summary>
        /// Refreshs the Friends list.
        /// </summary>
        void RefreshFriends();

        /// <summary>
        /// Sends a FB request.
        /// </summary>
        void SendAppRequest(string message, string[] friendIds = null, object payload = null, object[] filters = null, string[] excludeIds = null, Action<string[]> onComplete = null, Action onFail = null);
        
        /// <summary>
        /// Sends a FB app invite.
        /// </summary>
        void SendAppInvite(string appLinkUrl, string previewImageUrl, FacebookDelegate<IAppInviteResult> callback = null);
    }
}
