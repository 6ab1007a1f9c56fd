/*
 * Serializes an event to JSON and posts it as UTF-8 bytes to either the analytics or the
 * attribution endpoint from GAConfig, reporting the outcome through callbacks. The internal entry
 * points hand the request enumerator to a SceneAdapter, which runs it as a Unity coroutine, so the
 * callbacks fire on a later frame. A send counts as successful only when there is no error and the
 * response body is exactly "ok". Any other outcome logs a warning with the parsed HTTP status and
 * calls onFailure.
 */
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public static class HTTPAdapter
    {
        private const int TIMEOUT = 5;

        internal static void SendEvent(SceneAdapter adapter, GAConfig config, Event anEvent, Action onSuccess, Action onFailure)
        {
            adapter.AttachCoroutine(SendEvent(config, anEvent, onSuccess, onFailure));
        }

        private static System.Collections.IEnumerator SendEvent(GAConfig config, Event anEvent, Action onSuccess, Action onFailure)
        {
            // This method has no yield, so it is not an iterator: serialization runs at once when
            // the caller builds the coroutine, and only Request is deferred.
            string eventAsJson = JsonConvert.SerializeObject(anEvent);
            byte[] postData = Encoding.UTF8.GetBytes(eventAsJson);
            return Request(config.AnalyticsEndpoint, postData, onSuccess, onFailure);
        }

        internal static void SendAttribution(SceneAdapter adapter, GAConfig config, Event attributionEvent, Action onSuccess, Action onFailure)
        {
            adapter.AttachCoroutine(SendAttribution(config, attributionEvent, onSuccess, onFailure));
        }

        private static System.Collections.IEnumerator SendAttribution(GAConfig config, Event attributionEvent, Action onSuccess, Action onFailure)
        {
            string attributionEventAsJson = JsonConvert.SerializeObject(attributionEvent);
            byte[] postData = Encoding.UTF8.GetBytes(attributionEventAsJson);
            return Request(config.AttributionEndPoint, postData, onSuccess, onFailure);
        }

        private static System.Collections.IEnumerator Request(string url, byte[] postData, Action onSuccess, Action onFailure)
        {
            // Passing postData makes WWW issue a POST request.
            WWW www = new WWW(url, postData);
            //No timeout needed cause it has a built-in one:
            //https://answers.unity.com/questions/1062966/wwwdefaulttimeout-setting-ignored.html
            while (!www.isDone)
            {
                // Polls once per frame until the transfer finishes, whether it succeeded or
                // failed.
                yield return null;
            }


            // A transport success with any other body, such as an empty string, is still treated
            // as a failure.
            if (string.IsNullOrEmpty(www.error) && www.text == "ok")
            {
                onSuccess();
            }
            else
            {
                Debug.LogWarning("[GA, HTTP] There was an error sending event, event will be buffered in local storage. Details: " + www.error + " Code: " + GetStatusCode(www));
                onFailure();
            }
        }
        /// <summary>
        /// Returns 0 when there are no response headers or the status line does not match; for
        /// example, "HTTP/1.1 404 Not Found" yields 404.
        /// </summary>
        private static int GetStatusCode(WWW www)
        {
            var statusCode = 0;

            if (www.responseHeaders.Count > 0)
            {
                var headerStatus = www.responseHeaders["STATUS"];

                Regex regex = new Regex(@"^HTTP/\d+\.\d+ (\d{3})");
                Match match = regex.Match(headerStatus);
                if (match.Success)
                {
                    statusCode = int.Parse(match.Groups[1].ToString());
                }
            }

            return statusCode;
        }
    }

}
