/*
 * REST client of the A/B server. Each call POSTs its request as UTF-8 JSON to the server's base URL
 * (setting MK_ABTEST_URL, default http://127.0.0.1:5082) plus the call's path, through a WWW request
 * polled by a scene coroutine. A body holding an ErrorCode, a failed request, a timeout or an
 * unreadable body reaches the error handler; any other body is parsed into the call's response.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using BrataRen.Framework.Core;
using BrataRen.Framework.Logger;
using BrataRen.Framework.SceneAttach;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BrataRen.Framework.Services.ABTest
{
    /// <summary>
    /// Each of the three calls goes through post, which starts a coroutine and returns at once. The
    /// success or error handler runs later, from that coroutine, and exactly one of them runs per
    /// request.
    /// </summary>
    internal class BrataRenABTestAPIAdapter : IABTestAPIAdapter
    {
        public const string SETTING__BASE_URL = "MK_ABTEST_URL";
        public const string DEFAULT_BASE_URL = "http://127.0.0.1:5082";

        public const string PATH__REGISTER = "/register";
        public const string PATH__NOTIFY_STATUS = "/notify_status";
        public const string PATH__GET_TEST_STATUS = "/test_status";

        private readonly LogWriter logger = GGLogger.GetLogWriter(typeof(BrataRenABTestAPIAdapter), loggerEnabled: false);

        /// <summary>
        /// The timeout is measured in seconds on a Stopwatch started when the WWW request is
        /// created. It is checked before each frame's yield, so a value of zero or less times out
        /// any request that is still pending at its first check.
        /// </summary>
        private readonly float timeout;

        private readonly string baseURL;

        public BrataRenABTestAPIAdapter(float i_timeout)
        {
            this.timeout = i_timeout;

            string settingURL = System.Environment.GetEnvironmentVariable(SETTING__BASE_URL);
            this.baseURL = (string.IsNullOrEmpty(settingURL) ? DEFAULT_BASE_URL : settingURL).TrimEnd('/');
        }

        public void Register(RegisterRequest i_request, ABTestServiceConsts.InternalRegisterSuccessHandler i_successHandler, ABTestServiceConsts.InternalRegisterErrorHandler i_errorHandler)
        {
            // Passing Invoke converts the service's handler delegate types to the Action types
            // that post expects.
            this.post<RegisterResponse>(PATH__REGISTER, i_request, i_successHandler.Invoke, i_errorHandler.Invoke);
        }

        public void NotifyStatus(NotifyStatusRequest i_request, ABTestServiceConsts.InternalNotifyStatusSuccessHandler i_successHandler, ABTestServiceConsts.InternalNotifyStatusErrorHandler i_errorHandler)
        {
            this.post<NotifyStatusResponse>(PATH__NOTIFY_STATUS, i_request, i_successHandler.Invoke, i_errorHandler.Invoke);
        }

        public void GetTestStatus(GetTestStatusRequest i_request, ABTestServiceConsts.InternalGetTestStatusSuccessHandler i_successHandler, ABTestServiceConsts.InternalGetTestStatusErrorHandler i_errorHandler)
        {
            this.post<GetTestStatusResponse>(PATH__GET_TEST_STATUS, i_request, i_successHandler.Invoke, i_errorHandler.Invoke);
        }

        private void post<TResponse>(string i_path, object i_request, Action<TResponse, string> i_onSuccess, Action<ErrorResponse, string> i_onError)
        {
            string url = this.baseURL + i_path;
            // JsonConvert uses the JsonProperty names on the request DTOs, so the body carries
            // keys such as "appId" and "userType".
            byte[] bodyBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(i_request));

            this.logger.Info($"POST {url}");
            SceneAttachment.AttachCoroutine(this.request(url, bodyBytes, i_onSuccess, i_onError));
        }

        private IEnumerator request<TResponse>(string i_url, byte[] i_body, Action<TResponse, string> i_onSuccess, Action<ErrorResponse, string> i_onError)
        {
            WWW www = new WWW(i_url, i_body);
            Stopwatch elapsed = Stopwatch.StartNew();

            while (!www.isDone)
            {
                // The check runs once per frame, so the error can come up to a frame after the
                // limit. The raw text passed with it is null because no body was read.
                if (elapsed.Elapsed.TotalSeconds >= this.timeout)
                {
                    i_onError(createErrorResponse(GGRESTConsts.CommonResponseCodes.UNKNWOWN, $"timeout after {this.timeout} s ({i_url})"), null);
                    yield break;
                }
                yield return null;
            }

            string responseAsText = www.text;

            //The server's error payload, whatever the HTTP status it came with...
            JObject responseAsJson = null;
            try
            {
                // An empty body skips parsing. A body that is not a JSON object, such as "[1]" or
                // plain text, throws a JsonException that is caught below, and the result is null.
                responseAsJson = string.IsNullOrEmpty(responseAsText) ? null : JObject.Parse(responseAsText);
            }
            catch (JsonException)
            {
                responseAsJson = null;
            }

            // The order of checks matters. A body with an ErrorCode wins over a transport error,
            // so a 500 answer carrying {"ErrorCode":3} reaches the handler as code 3. A 200 answer
            // whose body is "ok" falls through to COULD_NOT_READ_BODY.
            if (responseAsJson != null && responseAsJson["ErrorCode"] != null)
            {
                i_onError(responseAsJson.ToObject<ErrorResponse>(), responseAsText);
            }
            //...no answer...
            else if (!string.IsNullOrEmpty(www.error))
            {
                i_onError(createErrorResponse(GGRESTConsts.CommonResponseCodes.UNKNWOWN, www.error), responseAsText);
            }
            //...or an answer that is not a JSON object.
            else if (responseAsJson == null)
            {
                i_onError(createErrorResponse(GGRESTConsts.CommonResponseCodes.COULD_NOT_READ_BODY, ABTestServiceConsts.ServerErrorMessages.INVALID_JSON), responseAsText);
            }
            else
            {
                // ToObject maps the JSON properties onto the response's fields by name, and fields
                // absent from the body keep their defaults.
                i_onSuccess(responseAsJson.ToObject<TResponse>(), responseAsText);
            }
        }

        /// <summary>
        /// This builds the error for failures detected locally, which are a timeout, a transport
        /// error or an unreadable body.
        /// </summary>
        private static ErrorResponse createErrorResponse(int i_errorCode, string i_errorMessage)
        {
            return new ErrorResponse()
            {
                ErrorCode = i_errorCode,
                ErrorMessage = i_errorMessage
            };
        }
    }
}
