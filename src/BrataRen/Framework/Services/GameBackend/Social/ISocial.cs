/*
 * Social network contract for the backend. IsConnected shows whether an account is linked, and
 * Connect links or switches the network and calls back with the ISocialUser. RequestGameFriendList
 * calls back with an array of users, and AppInvite sends an invite. Every AppInvite argument is
 * optional, so it can be called with no arguments, a null options dictionary and no callbacks.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.Social
{
    /// <summary>
    /// AppInvite calls back with a string array on success, while Connect calls back with a single
    /// ISocialUser.
    /// </summary>
    public interface ISocial
    {
        /// <summary>
        /// Are the player connected with a social network.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Connect/Switch the social network of player.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void Connect (Action<ISocialUser> onSuccess, Action<GameBackendServiceException> onError);

        /// <summary>
        /// Requests the game friend list.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void RequestGameFriendList (Action<ISocialUser[]> onSuccess, Action<GameBackendServiceException> onError);

        /// <summary>
        /// App invite the specified options, onSuccess and onError.
        /// </summary>
        /// <param name="options">Options.</param>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void AppInvite(Dictionary<string, object> options = null, Action<string[]> onSuccess = null, Action<GameBackendServiceException> onError = null);
    }
}
