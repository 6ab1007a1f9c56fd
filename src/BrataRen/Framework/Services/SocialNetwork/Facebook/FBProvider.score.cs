/*
 * Reads and writes Facebook game scores. ScoreExtensions forward each call to the fbScore object
 * of an IFacebook. GetScores requests the app's score list and turns it into a map from user ID to
 * score, and SetScore posts the current user's score. Both report through a success or failure
 * callback.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;

namespace BrataRen.Framework.Services.SocialNetwork.Facebook
{
    public static class ScoreExtensions
    {
        public static void SetScore(this IFacebook fbProvider, long score, Action successCallback, Action failureCallback)
        {
            fbProvider.fbScore.SetScore(score, successCallback, failureCallback);
        }

        public static void GetScore(this IFacebook fbProvider, string facebookId, Action<long> successCallback, Action failureCallback)
        {
            fbProvider.fbScore.GetScore(facebookId, successCallback, failureCallback);
        }

        /// <summary>
        /// Passes the provider itself along in addition to calling through its fbScore member.
        /// </summary>
        public static void GetScoredFriends(this IFacebook fbProvider, bool includeSelf, Action<ScoredFBUser[]> successCallback, Action failureCallback)
        {
            fbProvider.fbScore.GetScoredFriends(fbProvider, includeSelf, successCallback, failureCallback);
        }

        public static void GetMyScore(this IFacebook fbProvider, Action<long> successCallback, Action failureCallback)
        {
            fbProvider.fbScore.GetMyScore(successCallback, failureCallback);
        }

        /// <summary>
        /// Looks up IFacebook from ServiceLocator on each call.
        /// </summary>
        public static void GetScore(this FBUser fbUser, Action<long> successCallback, Action failureCallback)
        {
            GetScore(ServiceLocator.Instance.GetService<IFacebook>(), fbUser.Id, successCallback, failureCallback);
        }
    }

    /// <summary>
    /// Sends its request from the constructor, and Callback handles the result when it arrives.
    /// </summary>
    class GetScores
    {
        private readonly Action _failureCallback;
        private readonly Action<Dictionary<string, long>> _successCallback;

        public GetScores(Action<Dictionary<string, long>> successCallback, Action failureCallback)
        {
            _successCallback = successCallback;
            _failureCallback = failureCallback;

            // Asks for the score and user fields, with a limit of 1000 entries in one response.
            FB.API(FB.AppId + "/scores?fields=score,user&limit=1000", HttpMethod.GET, Callback);
        }

        private void Callback(IGraphResult fbResult)
        {
            Dictionary<string, long> scores = new Dictionary<string, long>();

            if (fbResult.Error == null)
            {
                // Expects an object whose "data" array holds entries with a numeric "score" and a
                // "user" object with an "id".
                IDictionary data = (IDictionary)Json.Deserialize(fbResult.RawResult);
                IList array = (IList)data["data"];

                for (int i = 0; i < array.Count; i++)
                {
                    IDictionary userScore = (IDictionary)array[i];
                    IDictionary user = (IDictionary)userScore["user"];

                    // For {"data":[{"score":42,"user":{"id":"10"}}]} this adds "10" mapped to 42.
                    // A repeated user ID would throw, since Dictionary.Add rejects duplicate keys.
                    scores.Add((string)user["id"], (long)userScore["score"]);
                }

                _successCallback(scores);
            }
            else
            {
                // Any error reported on the result skips parsing entirely.
                _failureCallback();
            }
        }
    }

    class SetScore
    {
        private readonly Action _failureCallback;
        private readonly Action _successCallback;

        public SetScore(long score, Action successCallback, Action failureCallback)
        {
            _successCallback = successCallback;
            _failureCallback = failureCallback;

            // When FB.IsInitialized is false, no request is sent and neither callback runs.
            if (FB.IsInitialized)
            {
                // The score is sent as a string form field.
                FB.API("/me/scores", HttpMethod.POST, Callback, new Dictionary<string, string>()
                    {
                        {"score", score.ToString()}
                    });
            }
        }

        private void Callback(IGraphResult result)
        {
            if (result.Error == null)
            {
                _successCallback();
            }
            else
            {
                _failureCallback();
            }
        }
    }
}
