/*
 * Request and reply shapes for the terms-of-service acceptance call. The request adds a language
 * field to the shared base request. The reply carries a userdata map whose fields, together with
 * the reply timestamp and the secret, rebuild the string whose hash must equal the reply's Header.
 */
using Newtonsoft.Json;
using BrataRen.Framework.Context;
using BrataRen.Framework.Core;
using BrataRen.Framework.Core.App;
using System.Collections.Generic;
using System.Text;

namespace BrataRen.Framework.Services.DataPolicy
{    

    public class AcceptToSRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;

        public AcceptToSRESTRequest() : base() { }

        /// <summary>
        /// On top of the base checks, a missing or empty Language makes the request invalid.
        /// </summary>
        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language);
        }
    }

    public class AcceptToSRESTResponse : Core.GGRESTBaseResponse
    {
        [JsonProperty(PropertyName = "userdata")]
        public Dictionary<string, object> userdata;


        /// <summary>
        /// Generates the validation string for the response. Than can be used to hash it and compare the hash with the header.
        /// </summary>
        /// <returns>The validation string.</returns>
        /// <param name="i_sharedS">I shared s.</param>
        public override string CreateValidationString(string i_sharedS)
        {
            // In the adapter this runs only after Validate, which guarantees all six keys are
            // present. If it is called directly with a key missing, the indexers throw
            // KeyNotFoundException.
            if (userdata != null && userdata.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Values are appended through their ToString. For example, appId a1, appVersion
                // 2.0, language en, platform ios, timestamp 100, sdkVersion 3 and userId u9 give
                // "a1-2.0-en-ios-100-3-u9-" followed by the secret.
                sb.Append(userdata["appId"]).Append("-")
                    .Append(userdata["appVersion"]).Append("-")
                    .Append(userdata["language"]).Append("-")
                    .Append(userdata["platform"]).Append("-")
                    .Append(ResponseTimestamp).Append("-")
                    .Append(userdata["sdkVersion"]).Append("-")
                    .Append(userdata["userId"]).Append("-")
                    .Append(i_sharedS);

                return sb.ToString();
            }
            else
            {
                return null;
            }
        }

        public override bool Validate()
        {
            return base.Validate()
                && (userdata != null && userdata.Count > 0
                && userdata.ContainsKey("appId")
                && userdata.ContainsKey("appVersion")
                && userdata.ContainsKey("language")
                && userdata.ContainsKey("platform")
                && userdata.ContainsKey("sdkVersion")
                && userdata.ContainsKey("userId")
                );
        }
    }
}
