/*
 * Keys and codes for the framework's REST payloads: the status field with its "ok" and "error"
 * values, numeric response codes from 10000 upward raised by the API, and framework error codes
 * starting at 11000.
 */
namespace BrataRen.Framework.Core
{
    internal static class GGRESTConsts
    {
        /// <summary>
        /// A payload's status field holds either the success string or the error string below.
        /// </summary>
        public const string PAYLOAD_KEY__RESPONSE_STATUS = "status";
        public const string PAYLOAD_KEY__RESPONSE_STATUS__SUCCESS = "ok";
        public const string PAYLOAD_KEY__RESPONSE_STATUS__ERROR = "error";

        /// <summary>
        /// Common response codes raised by the Api
        /// </summary>
        public static class CommonResponseCodes
        {
            public const int UNKNWOWN = 10000;
            public const int NOT_FOUND = 10001;
            public const int UNDER_MAINTENANCE = 10002;
            public const int COULD_NOT_CREATE_RESPONSE = 10003;
            public const int COULD_NOT_CREATE_JSON_RESPONSE = 10004;
            public const int COULD_NOT_READ_BODY = 10005;
            public const int INVALID_REQUEST = 10006;
            public const int INVALID_DATA = 10007;
            public const int ALREADY_FOUND = 10008;
        }

        /// <summary>
        /// Common error codes that the framework should handle.
        /// </summary>
        public static class ErrorCodes
        {
            public const int GG_REST_API_REQUEST_PARAMETERS_NOT_VALID = 11000;
        }

        /// <summary>
        /// Error callback that receives both the parsed error response and the raw reply text.
        /// </summary>
        internal delegate void InternalAPIErrorHandler(GGRESTErrorResponse i_response, string i_rawResponse);
    }
}
