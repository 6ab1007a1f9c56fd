/*
 * Sends the GDPR client requests as signed JSON POSTs and checks the signature on every reply
 * before passing it on. Each of the nine typed request methods follows one path. It normalizes the
 * request through GGRESTUtils and computes a salted MD5 header from the request's identity fields,
 * using the secret read once in the constructor. It then serializes the request and posts it to a
 * path under the environment's base URL. A transport error goes to processErrorAPIResponse;
 * otherwise the reply goes to processSuccessAPIResponse, which rebuilds the reply hash through
 * validateAPIResponse and compares it with fixedTimeEquals. The secret is the only state shared
 * between outgoing hashing and incoming checks.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.CoroutineController;
using Newtonsoft.Json;
using BrataRen.Framework.Http;
using BrataRen.Framework.Context;
using BrataRen.Framework.Core;
using BrataRen.Framework.Core.App;
using BrataRen.Framework.Logger;
using System.Text;

namespace BrataRen.Framework.Services.DataPolicy
{
    /// <summary>
    /// Each instance builds its own coroutine controller and HTTP adapter in the constructor, so
    /// separate instances do not share a transport.
    /// </summary>
    internal class BrataRenGDPRClientAPIAdapter : IGDPRClientAPIAdapter
    {
        private readonly LogWriter logger = GGLogger.GetLogWriter(typeof(BrataRenGDPRClientAPIAdapter), loggerEnabled: false);
        private readonly IHttpAdapter httpAdapter;

        /// <summary>
        /// Mixed into every outgoing header hash and every reply check. The `as string` cast leaves
        /// it null when the context value is not a string, and StringBuilder then appends nothing
        /// in its place.
        /// </summary>
        private readonly string sharedS; // obtained in constructor from settings

        public BrataRenGDPRClientAPIAdapter()
        {
            // A new controller is created per instance and handed to the HTTP adapter, which
            // drives the posts made by every request method below.
            ICoroutineController coroutineController = new CoroutineContollerImpl();
            httpAdapter = new HttpAdapterUnityImpl(coroutineController, 20);

            // Read once, by section and key, from the Context singleton. A later change to that
            // context value does not reach an existing instance.
            var codeData = Context.Context.GetInstance().GetData("GDPRClientService", "HashSecretCode");
            sharedS = codeData as string;
        }

        /// <summary>
        /// Posts a terms-of-service acceptance. For each reply the Post callback invokes exactly
        /// one of the two handlers, and both receive the raw response text.
        /// </summary>
        public void AcceptToS(AcceptToSRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            // Runs before hashing and serialization so that anything it changes on the request is
            // covered by both.
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            // The argument order is AppID, AppVersion, Language, Platform, RequestTimestamp,
            // SDKVersion, UserID. The userdata replies' CreateValidationString uses the same field
            // order, with the response timestamp fifth, so these two orders have to stay in step.
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);

            string postBody = JsonConvert.SerializeObject(i_request);
            // An empty serialization is posted as a null body rather than as zero bytes.
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            // When the environment yields no base URL, concatenating with null leaves only the
            // path, here "/accept".
            string url = getAcceptToSEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                // Any transport-level error takes the error path, whatever the body contains.
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    // A body of the JSON text null deserializes to a null object.
                    // validateAPIResponse rejects that, so it ends up in the error handler, not
                    // the success handler.
                    AcceptToSRESTResponse successResponse = JsonConvert.DeserializeObject<AcceptToSRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        /// <summary>
        /// Same flow as AcceptToS, posted to the consent-accept path and parsed as
        /// AcceptConsentRESTResponse.
        /// </summary>
        public void AcceptConsent(AcceptConsentRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getAcceptConsentEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    AcceptConsentRESTResponse successResponse = JsonConvert.DeserializeObject<AcceptConsentRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        /// <summary>
        /// Same flow as AcceptToS, posted to the consent-deny path and parsed as
        /// DenyConsentRESTResponse.
        /// </summary>
        public void DenyConsent(DenyConsentRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getDenyConsentEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    DenyConsentRESTResponse successResponse = JsonConvert.DeserializeObject<DenyConsentRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        /// <summary>
        /// Same flow, posted to the personal-data show path. The reply must carry the six userdata
        /// keys that ShowPersonalDataRequestRESTResponse.Validate demands.
        /// </summary>
        public void ShowPersonalDataRequest(ShowPersonalDataRequestRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getShowPersonalDataRequestEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    ShowPersonalDataRequestRESTResponse successResponse = JsonConvert.DeserializeObject<ShowPersonalDataRequestRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        /// <summary>
        /// Same flow, posted to the verify-email path. The reply is parsed as
        /// ShowPersonalDataRequestRESTResponse, so it is held to that type's userdata rules.
        /// </summary>
        public void VerifyEmailForShowPersonalData(VerifyEmailForShowPersonalDataRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getVerifyEmailForShowPersonalDataEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    ShowPersonalDataRequestRESTResponse successResponse = JsonConvert.DeserializeObject<ShowPersonalDataRequestRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }


        /// <summary>
        /// Same flow, posted to the personal-data delete path. The reply is parsed as
        /// ShowPersonalDataRequestRESTResponse and is checked by that type's userdata rules.
        /// </summary>
        public void DeletePersonalDataRequest(DeletePersonalDataRequestRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getDeletePersonalDataRequestEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    ShowPersonalDataRequestRESTResponse successResponse = JsonConvert.DeserializeObject<ShowPersonalDataRequestRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        /// <summary>
        /// Same flow, with one extra step: the computed header is also copied into the request's
        /// Hash field before serialization.
        /// </summary>
        public void GetTextRequest(GetTextRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);
            // Assigned after the header is computed and before SerializeObject, so the body's hash
            // field carries the same value. GetTextRESTRequest.Validate does not look at this
            // field.
            i_request.Hash = i_request.Header;

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getGetTextEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    GetTextRESTResponse successResponse = JsonConvert.DeserializeObject<GetTextRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        /// <summary>
        /// Same flow as GetTextRequest, including the Hash copy. The reply is checked through its
        /// language text and timestamp rather than through userdata.
        /// </summary>
        public void GetLanguageContentRequest(GetLanguageContentRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);
            i_request.Hash = i_request.Header;

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getGetLanguageContentsEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    GetLanguageContentRESTResponse successResponse = JsonConvert.DeserializeObject<GetLanguageContentRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        /// <summary>
        /// Same flow, posted to the user-data path and parsed as GetUserDataRESTResponse.
        /// </summary>
        public void GetUserData(GetUserDataRESTRequest i_request, GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler, GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler)
        {
            Core.GGRESTUtils.FixRequestPlatform(i_request);
            i_request.Header = createHeaderHash(i_request.AppID, i_request.AppVersion, i_request.Language, i_request.Platform, i_request.RequestTimestamp.ToString(), i_request.SDKVersion, i_request.UserID);

            string postBody = JsonConvert.SerializeObject(i_request);
            byte[] bodyBytes = string.IsNullOrEmpty(postBody) ? null : Encoding.UTF8.GetBytes(postBody);

            string url = getGetUserDataEndpointURL();
            httpAdapter.Post(url, bodyBytes, (string i_responseAsText, HttpError i_httpError, byte[] i_responseAsBytes, string i_errorPayload, Dictionary<string, string> i_responseHTTPHeader) =>
            {
                if (i_httpError != HttpError.None)
                {// the call failed
                    processErrorAPIResponse(i_errorResponseHandler, i_responseAsText, i_httpError, i_responseAsBytes, i_errorPayload, i_responseHTTPHeader);
                }
                else
                {// the call succeeded
                    GetUserDataRESTResponse successResponse = JsonConvert.DeserializeObject<GetUserDataRESTResponse>(i_responseAsText);
                    processSuccessAPIResponse(i_successResponseHandler, i_errorResponseHandler, successResponse, i_responseAsText);
                }
            });
        }

        public void PostStatusToServer(string i_url, RequestParameter i_parameters, string i_actionPath,
            GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successHandler,
            GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorHandler)
        {
        }


        /// <summary>
        /// Joins every parameter, each followed by a dash, appends the secret, hashes the result
        /// with MD5Tool and Base64-encodes the UTF-8 bytes of that hash string. For example, ("a",
        /// "b") hashes "a-b-" followed by the secret. A null or empty array returns null, and a
        /// null entry contributes only its dash.
        /// </summary>
        private string createHeaderHash(params string[] i_params)
        {
            string base64Hash = null;
            if (i_params != null && i_params.Length > 0)
            {
                var stringToHashSb = new StringBuilder();
                foreach (string paramValue in i_params)
                {
                    // The last value is also followed by a dash, so UserID and the secret are
                    // separated by exactly one dash. The reply validation strings end the same
                    // way.
                    stringToHashSb.Append(paramValue).Append("-");
                }

                stringToHashSb.Append(sharedS); // concat shared secret
                
                string stringToHash = stringToHashSb.ToString();
                // validateAPIResponse repeats these two steps, MD5 and then Base64 of the hash
                // text, so both sides produce strings in the same form.
                string md5Hash = Core.MD5Tool.CalculateMD5Hash(stringToHash);
                string encodedBase64Hash = Convert.ToBase64String(Encoding.UTF8.GetBytes(md5Hash));
                base64Hash = encodedBase64Hash;
            }

            return base64Hash;
        }

        /// <summary>
        /// Chooses the base URL from VelveTor.Environment. STAGING and PRODUCTION share one base,
        /// while UNKNWON and any unlisted value give null.
        /// </summary>
        private static string getAPIEndpoint()
        {
            string endpoint = null;
            GGEnvironment env = VelveTor.Environment;
            switch (env)
            {
                case GGEnvironment.UNKNWON:
                    {
                        endpoint = null;
                        break;
                    }
                case GGEnvironment.STAGING:
                case GGEnvironment.PRODUCTION:
                    {
                        endpoint = "https://gdpr-api.example/v2";
                        break;
                    }
                default:
                    {
                        endpoint = null;
                        break;
                    }
            }
            return endpoint;
        }

        /// <summary>
        /// Each URL helper appends a fixed path to a base that is looked up again on every call, so
        /// an environment change is seen by the next request.
        /// </summary>
        private static string getAcceptToSEndpointURL()
        {
            return getAPIEndpoint() + "/accept";
        }

        private static string getAcceptConsentEndpointURL()
        {
            return getAPIEndpoint() + "/consent/accept";
        }

        private static string getDenyConsentEndpointURL()
        {
            return getAPIEndpoint() + "/consent/deny";
        }

        private static string getShowPersonalDataRequestEndpointURL()
        {
            return getAPIEndpoint() + "/personal-data/show";
        }

        private static string getVerifyEmailForShowPersonalDataEndpointURL()
        {
            return getAPIEndpoint() + "/personal-data/verify-email";
        }

        private static string getDeletePersonalDataRequestEndpointURL()
        {
            return getAPIEndpoint() + "/personal-data/delete";
        }

        private static string getGetTextEndpointURL()
        {
            return getAPIEndpoint() + "/get-text";
        }

        private static string getGetLanguageContentsEndpointURL()
        {
            return getAPIEndpoint() + "/get-language-content";
        }

        private static string getGetUserDataEndpointURL()
        {
            return getAPIEndpoint() + "/get-user-data";
        }

        /// <summary>
        /// Accepts a reply only if five conditions hold: the reply is non-null, its own Validate
        /// passes, it carries a non-empty Header, it yields a non-empty validation string, and that
        /// string, hashed exactly as createHeaderHash does, matches the Header.
        /// </summary>
        private bool validateAPIResponse(Core.GGRESTBaseResponse i_successResponse, string i_sharedS)
        {
            bool passesValidation = false;

            // we need the hash header to be present, otherwise ignore the response
            if (i_successResponse != null && i_successResponse.Validate() && !string.IsNullOrEmpty(i_successResponse.Header))
            {
                // Safe to index userdata here only because Validate has already confirmed all six
                // keys through the short-circuit above. Without that check the dictionary indexers
                // in CreateValidationString would throw KeyNotFoundException on a missing key.
                string stringToHash = i_successResponse.CreateValidationString(i_sharedS);
                if (!string.IsNullOrEmpty(stringToHash))
                {
                    string md5Hash = Core.MD5Tool.CalculateMD5Hash(stringToHash);
                    string encodedBase64Hash = Convert.ToBase64String(Encoding.UTF8.GetBytes(md5Hash));

                    if (fixedTimeEquals(encodedBase64Hash, i_successResponse.Header))
                    {
                        passesValidation = true;
                    }
                }
            }

            return passesValidation;
        }

        /// <summary>
        /// Walks every expected byte without stopping at the first mismatch. It XORs the two
        /// lengths into diff, then ORs in each expected byte XORed with the matching actual byte,
        /// or with 0 past the end. For "ab" against "abc", diff starts at 2^3=1 and the result is
        /// false; equal strings leave diff at 0.
        /// </summary>
        private static bool fixedTimeEquals(string i_expected, string i_actual)
        {
            byte[] expectedBytes = Encoding.UTF8.GetBytes(i_expected);
            byte[] actualBytes = Encoding.UTF8.GetBytes(i_actual);
            int diff = expectedBytes.Length ^ actualBytes.Length;
            for (int i = 0; i < expectedBytes.Length; i++)
            {
                // A shorter actual string is padded with zero bytes. The length term already made
                // diff non-zero in that case, so the padding can never produce a match.
                byte actualByte = i < actualBytes.Length ? actualBytes[i] : (byte)0;
                diff |= expectedBytes[i] ^ actualByte;
            }
            return diff == 0;
        }

        /// <summary>
        /// Invokes the handler exactly once. It passes the standard error object when GGRESTUtils
        /// can parse one, otherwise a generic parse error built from the raw text; the raw text is
        /// passed along in both cases.
        /// </summary>
        private static void processErrorAPIResponse(GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler,
            string i_responseAsText,
            HttpError i_httpError, byte[] i_responseAsBytes,
            string i_errorPayload = null, Dictionary<string, string> i_responseHTTPHeader = null)
        {
            var errorResponse = Core.GGRESTUtils.ParseErrorResponse(i_responseAsText, i_httpError, i_errorPayload);
            if (errorResponse != null)
            {
                i_errorResponseHandler(errorResponse, i_responseAsText);
            }
            else
            {// unable to parse standard error object
                Core.GGRESTErrorResponse genericErrorResponse = Core.GGRESTUtils.CreateGenericResponseParseError(i_responseAsText);
                i_errorResponseHandler(genericErrorResponse, i_responseAsText);
            }
        }

        /// <summary>
        /// A reply that fails validation goes to the error handler as a generic parse error.
        /// Otherwise an empty Status is filled in and the success handler is called. Every caller
        /// in this class leaves i_skipValidation at false.
        /// </summary>
        private void processSuccessAPIResponse(GDPRClientServiceConsts.InternalPostStatusSuccessHandler i_successResponseHandler,
            GDPRClientServiceConsts.InternalPostStatusErrorHandler i_errorResponseHandler,
            Core.GGRESTBaseResponse i_successResponse, string i_responseAsText, bool i_skipValidation = false)
        {
            // validate response
            if (!i_skipValidation && !validateAPIResponse(i_successResponse, sharedS))
            {
                var genericErrorResponse = Core.GGRESTUtils.CreateGenericResponseParseError(i_responseAsText);
                i_errorResponseHandler(genericErrorResponse, i_responseAsText);
            }
            else
            {
                // just in case the backend doesn't provide a rsponse status
                if (string.IsNullOrEmpty(i_successResponse.Status))
                {
                    // Every reply that reaches the success handler therefore carries a non-empty
                    // Status.
                    i_successResponse.Status = "ok";
                }

                i_successResponseHandler(i_successResponse, i_responseAsText);
            }
        }
    }
}
