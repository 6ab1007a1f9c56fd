/*
 * Constants of the A/B test service: the test instance and test status strings the A/B server and
 * the client exchange, the service configuration, the reject reasons sent to the server, the
 * analytics payload keys, and the handlers the API adapter calls back with.
 */
namespace BrataRen.Framework.Services.ABTest
{
    public static class ABTestServiceConsts
    {
        #region Test instance status (client side)
        public const string ACCEPTED_STATUS = "ACCEPTED";
        public const string REJECTED_STATUS = "REJECTED";
        public const string ASSIGNED_STATUS = "ASSIGNED";
        #endregion

        #region Test status (server side)
        public const string PUBLISHED_TESTSTATUS = "PUBLISHED";
        public const string ABORTED_TESTSTATUS = "ABORTED";
        public const string USERS_RELEASED_TESTSTATUS = "USERS_RELEASED";
        #endregion

        #region User types
        public const string NEW_USER_USER_TYPE = "NEW_USER";
        public const string EXISTING_USER_USER_TYPE = "EXISTING_USER";
        #endregion

        public static class Config
        {
            /// <summary>
            /// When true the service makes no API call and ends its boot flow at once.
            /// </summary>
            public const bool FORCE_DISABLE = false;

            /// <summary>
            /// Minimum interval between two register calls: 12 hours.
            /// </summary>
            public const long CALL_REGISTER_TIME_RATE_LIMIT_SECONDS = 43200L;

            /// <summary>
            /// WEAK accepts a test with no client implementation for its slug; STRICT rejects it.
            /// </summary>
            public const EnumTestImplPolicy TEST_IMPLEMENTATION_POLICY = EnumTestImplPolicy.WEAK;
        }

        /// <summary>
        /// Reasons sent to the server with a REJECTED status.
        /// </summary>
        public static class ServerErrorMessages
        {
            public const string CLIENT_FORCED_TO_REJECT = "CLIENT_FORCED_TO_REJECT";
            public const string INVALID_VARIANT = "INVALID_VARIANT";
            public const string NO_CLIENT_TEST_INSTANCE_IMPL = "NO_CLIENT_TEST_INSTANCE_IMPL";
            public const string INVALID_JSON = "INVALID_JSON";
            public const string ALREADY_IN_TEST = "ALREADY_IN_TEST";
        }

        public static class Analytics
        {
            public const string EVENT_PARAM__TEST_KEY = "ab_test_key";
            public const string EVENT_PARAM__VARIANT_KEY = "ab_variant_key";
        }

        #region API adapter handlers (parsed response, raw response body)
        public delegate void InternalRegisterSuccessHandler(RegisterResponse i_response, string i_rawResponse);
        public delegate void InternalRegisterErrorHandler(ErrorResponse i_response, string i_rawResponse);

        public delegate void InternalNotifyStatusSuccessHandler(NotifyStatusResponse i_response, string i_rawResponse);
        public delegate void InternalNotifyStatusErrorHandler(ErrorResponse i_response, string i_rawResponse);

        public delegate void InternalGetTestStatusSuccessHandler(GetTestStatusResponse i_response, string i_rawResponse);
        public delegate void InternalGetTestStatusErrorHandler(ErrorResponse i_response, string i_rawResponse);
        #endregion
    }
}
