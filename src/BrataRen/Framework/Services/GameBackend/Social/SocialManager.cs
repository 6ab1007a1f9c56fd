/*
 * Forwards social calls to the ISocialAdapter given at construction and adds one guard. When no
 * adapter was supplied, each call reports a GameBackendServiceException instead of throwing a null
 * reference, and IsConnected reads as false.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services.SocialNetwork.Facebook;

namespace BrataRen.Framework.Services.GameBackend.Social
{
    /// <summary>
    ///SocialManager
    /// </summary>
    public class SocialManager : ISocial
    {
        /// <summary>
        /// Assigned only in the constructor, so it is null only if the constructor was given null.
        /// </summary>
        private ISocialAdapter _socialAdapter;

        // === Public ===========================

        /// <param name="adapter">ISocialAdapter implementation.</param>
        public SocialManager(ISocialAdapter adapter)
        {
            _socialAdapter = adapter;
        }

        /// <summary>
        /// Social Network Adapter.
        /// </summary>
        public ISocialAdapter Adapter
        {
            get
            {
                return _socialAdapter;
            }
        }

        public bool IsConnected
        {
            get
            {
                // Short-circuits so that a missing adapter yields false instead of dereferencing
                // null.
                return _socialAdapter != null && _socialAdapter.IsConnected;
            }
        }

        /// <summary>
        /// Connect current user to social service.
        /// </summary>
        public void Connect(Action<ISocialUser> onSuccess, Action<GameBackendServiceException> onError)
        {
            if (_socialAdapter == null)
            {
                onError(new GameBackendServiceException("[SocialManager] Social Adapter is not set, so cannot connect user."));
                return;
            }

            // Callbacks are passed through unchanged, so whether they fire synchronously depends
            // on the adapter.
            _socialAdapter.Connect(onSuccess, onError);
        }

        /// <summary>
        /// Perform request for user friends.
        /// </summary>
        public void RequestGameFriendList(Action<ISocialUser[]> onSuccess, Action<GameBackendServiceException> onError)
        {
            if (_socialAdapter == null)
            {
                onError(new GameBackendServiceException("[SocialManager] Social Adapter is not set, so cannot request game friends list."));
                return;
            }

            _socialAdapter.RequestGameFriendList(onSuccess, onError);
        }

        /// <summary>
        /// Perform send invitation.
        /// </summary>
        public void AppInvite(Dictionary<string, object> options = null, Action<string[]> onSuccess = null, Action<GameBackendServiceException> onError = null)
        {
            if (_socialAdapter == null)
            {
                // For AppInvite, unlike Connect and RequestGameFriendList, onError is an optional
                // parameter, so it is checked before use.
                if (onError != null)
                {
                    onError(new GameBackendServiceException("[SocialManager] Social Adapter is not set, so cannot send app invite."));
                }
                return;
            }

            _socialAdapter.AppInvite(options, onSuccess, onError);
        }
    }
}
