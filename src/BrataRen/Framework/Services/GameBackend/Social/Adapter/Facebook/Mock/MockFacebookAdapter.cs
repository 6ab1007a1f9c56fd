using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.Social.Adapter.Facebook.Mock
{

    /// <summary>
    /// Mock implementation of Facebook service
    /// </summary>
    public class MockFacebookAdapter : ISocialAdapter
    {
        // === Public ==========================

        public MockFacebookAdapter() { }

        public bool IsConnected { get; private set; }

        public void Connect(Action<ISocialUser> onSuccess, Action<GameBackendServiceException> onError)
        {
            IsConnected = true;

            onSuccess(new SocialUser("1", "Player 1",true,"http://lorempixel.com/120/120/people/?1",false));
        }

        public void RequestGameFriendList(Action<ISocialUser[]> onSuccess, Action<GameBackendServiceException> onError)
        {
            onSuccess(new[] {
                new SocialUser("2", "Player 2",true,"http://lorempixel.com/120/120/people/?2",true),
                new SocialUser("3", "Player 4",true,"http://lorempixel.com/120/120/people/?3",false),
                new SocialUser("4", "Player 4",true,"http://lorempixel.com/120/120/people/?4",false)
            });
        }

        /// <summary>
        /// Share application with friends through social networks.
        /// </summary>
        /// <param name="options">Share options. The following option is supported: 
        /// * { string message }  - Message that user see by default when invitation dialog appear (if it possible). Default: ""
        /// </param>
        public void AppInvite(Dictionary<string, object> options = null, Action<string[]> onSuccess = null, Action<GameBackendServiceException> onError = null)
        {
            GameBackendService.Log("Social Mock Adapter AppInvite() invoked.");
        }
    }
}
