/*
 * Response carrying a user data dictionary. Validate requires six named keys, and
 * CreateValidationString joins their values with the response timestamp and a shared string.
 * Validate should pass before the string is built, because the builder indexes keys directly.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using BrataRen.Framework.Core;

namespace BrataRen.Framework.Services.DataPolicy
{
    public class GetUserDataRESTResponse : GGRESTBaseResponse
    {
        [JsonProperty(PropertyName = "userdata")]
        public Dictionary<string, object> userdata;

        public override string CreateValidationString(string i_sharedS)
        {
            // An empty or null dictionary gives null instead of a string.
            if (userdata != null && userdata.Count > 0)
            {
                StringBuilder result = new StringBuilder();
                // The order is fixed, with the timestamp placed between platform and sdkVersion. A
                // missing key throws KeyNotFoundException, since the indexer is used rather than a
                // lookup that checks first.
                result.Append(userdata["appId"])    .Append("-").
                    Append(userdata["appVersion"])  .Append("-").
                    Append(userdata["language"])    .Append("-").
                    Append(userdata["platform"])    .Append("-").
                    Append(ResponseTimestamp)       .Append("-").
                    Append(userdata["sdkVersion"])  .Append("-").
                    Append(userdata["userId"])      .Append("-").
                    Append(i_sharedS);
                return result.ToString();
            }
            return null;
        }
        /// <summary>
        /// Requires exactly the keys that CreateValidationString reads, so a passing response can
        /// be joined without a missing-key exception.
        /// </summary>
        public override bool Validate()
        {
            return
                base.Validate() &&
                userdata != null && userdata.Count > 0 &&
                userdata.ContainsKey("appId") &&
                userdata.ContainsKey("appVersion") &&
                userdata.ContainsKey("language") &&
                userdata.ContainsKey("platform") &&
                userdata.ContainsKey("sdkVersion") &&
                userdata.ContainsKey("userId");
        }
    }
}
