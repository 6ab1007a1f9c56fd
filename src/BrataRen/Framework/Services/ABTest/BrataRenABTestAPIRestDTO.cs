/*
 * Bodies of the A/B server's three calls (JSON POST) and of its answers. Every request names the
 * app, its version, the platform and the user; an error answer carries a code and a message.
 */
using Newtonsoft.Json;

namespace BrataRen.Framework.Services.ABTest
{
    #region Requests
    public abstract class ABTestBaseRequest
    {
        [JsonProperty(PropertyName = "appId")]
        public string AppID;

        [JsonProperty(PropertyName = "appVersion")]
        public string AppVersion;

        [JsonProperty(PropertyName = "platform")]
        public string Platform;

        [JsonProperty(PropertyName = "userId")]
        public string UserID;

        protected ABTestBaseRequest(string i_appID, string i_appVersion, string i_platform, string i_userID)
        {
            this.AppID = i_appID;
            this.AppVersion = i_appVersion;
            this.Platform = i_platform;
            this.UserID = i_userID;
        }
    }

    public class RegisterRequest : ABTestBaseRequest
    {
        /// <summary>
        /// NEW_USER or EXISTING_USER.
        /// </summary>
        [JsonProperty(PropertyName = "userType")]
        public string UserType;

        public RegisterRequest(string i_appID, string i_appVersion, string i_platform, string i_userID, string i_userType) : base(i_appID, i_appVersion, i_platform, i_userID)
        {
            this.UserType = i_userType;
        }
    }

    public class GetTestStatusRequest : ABTestBaseRequest
    {
        [JsonProperty(PropertyName = "testKey")]
        public string TestKey;

        public GetTestStatusRequest(string i_appID, string i_appVersion, string i_platform, string i_userID, string i_testKey) : base(i_appID, i_appVersion, i_platform, i_userID)
        {
            this.TestKey = i_testKey;
        }
    }

    public class NotifyStatusRequest : ABTestBaseRequest
    {
        [JsonProperty(PropertyName = "testKey")]
        public string TestKey;

        /// <summary>
        /// ACCEPTED or REJECTED.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string TestInstanceStatus;

        /// <summary>
        /// A ServerErrorMessages value when REJECTED, else null.
        /// </summary>
        [JsonProperty(PropertyName = "reason")]
        public string Reason;

        public NotifyStatusRequest(string i_appID, string i_appVersion, string i_platform, string i_userID, string i_testKey, string i_testInstanceStatus, string i_reason = null) : base(i_appID, i_appVersion, i_platform, i_userID)
        {
            this.TestKey = i_testKey;
            this.TestInstanceStatus = i_testInstanceStatus;
            this.Reason = i_reason;
        }
    }
    #endregion

    #region Responses
    public class RegisterResponse
    {
        /// <summary>
        /// "ok" when the answer holds a test.
        /// </summary>
        public string ResponseStatus;

        public ABTestInstanceData TestData;
    }

    public class GetTestStatusResponse
    {
        public string ResponseStatus;

        public string TestKey;

        /// <summary>
        /// PUBLISHED, ABORTED or USERS_RELEASED.
        /// </summary>
        public string TestStatus;
    }

    public class NotifyStatusResponse
    {
        public string ResponseStatus;

        public string TestKey;

        public string TestInstanceStatus;
    }

    /// <summary>
    /// The framework's REST error payload (ErrorCode, ErrorMessage) under the name the A/B calls use.
    /// </summary>
    public class ErrorResponse : Core.GGRESTErrorResponse
    {
    }
    #endregion
}
