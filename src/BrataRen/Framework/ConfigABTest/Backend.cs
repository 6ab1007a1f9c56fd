/*
 * Wraps HTTP requests in RSG promises. Request and Ping each reset the timer and build a promise
 * whose executor attaches the Connect coroutine to the scene, and that coroutine decides whether
 * resolve or reject runs. Connect rejects at once when the device reports no reachability.
 * Otherwise it polls a WWW every frame, adds unscaled frame time to the timer, reports download
 * progress, and rejects once the timeout passes. A finished request resolves with the response
 * text, or rejects with the error text; _timer is one field shared by every request on the
 * instance, and each new call resets it.
 */
using BrataRen.Framework.SceneAttach;
using BrataRen.Framework.SceneLoading;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.ConfigABTest
{
    public class Backend
    {
        /// <summary>
        /// Summed from Time.unscaledDeltaTime, so a paused or slowed Time.timeScale does not
        /// stretch the timeout.
        /// </summary>
        private float _timer;
        private Action<float> _progress;

        /// <summary>
        /// Seconds; the check is a strict greater-than, so a request is cut off on the first frame
        /// the timer exceeds 5.
        /// </summary>
        private const float CONNECTION_TIMEOUT = 5f;

        public Backend(Action<float> progress = null)
        {
            _progress = progress;
        }

        protected RSG.IPromise<string> Request(string url, byte[] postData = null)
        {
            _timer = 0f;
            var promise = new RSG.Promise<string>((resolve, reject) =>
            {
                SceneAttachment.AttachCoroutine(Connect(url, resolve, reject, postData));
            });
            return promise;
        }

        protected RSG.IPromise<string> Ping()
        {
            _timer = 0f;
            var promise = new RSG.Promise<string>((resolve, reject) =>
            {
                SceneAttachment.AttachCoroutine(Connect(ConfigABTestUtil.abtestEP, resolve, reject));
            });
            return promise;
        }

        private IEnumerator Connect(string url, Action<string> resolve, Action<Exception> reject, byte[] postData = null)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                reject.Invoke(new Exception("No Connection."));
                yield break;
            }
            // A null postData makes a plain GET; any array, even an empty one, is sent as a
            // request body.
            var www = postData == null ? new WWW(url) : new WWW(url, postData);
            while (!www.isDone)
            {
                _timer += Time.unscaledDeltaTime;
                if (_timer > CONNECTION_TIMEOUT)
                {
                    // The download is stopped before rejecting, and yield break ends the coroutine
                    // so resolve cannot also run.
                    www.Dispose();
                    reject.Invoke(new Exception("Connection time out."));
                    yield break;
                }
                if (_progress != null)
                {
                    _progress.Invoke(www.progress);
                }
                yield return null;
            }
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // Progress 1 is reported only on success and only after resolve has run; failures
                // never report completion.
                resolve.Invoke(www.text);
                if (_progress != null)
                {
                    _progress.Invoke(1f);
                }
            }
            else
            {
                reject.Invoke(new Exception(www.error));
            }
        }
    }
}
