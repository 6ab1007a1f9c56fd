/*
 * Request and reply shapes for the consent, personal-data, text, language-content and user-data
 * calls. Each request extends GGRESTBaseRequest with JSON-named fields, and its Validate adds
 * non-empty checks to the base checks. Most replies carry a userdata map and rebuild the signed
 * string from six userdata fields, the reply timestamp and the secret, in the order the request
 * header hashes its own fields. The language-content reply signs its text and timestamp instead.
 * The adapter calls Validate before CreateValidationString, and that order keeps the dictionary
 * lookups from throwing.
 */
using Newtonsoft.Json;
using BrataRen.Framework.Context;
using BrataRen.Framework.Core;
using BrataRen.Framework.Core.App;
using System.Collections.Generic;
using System.Text;

namespace BrataRen.Framework.Services.DataPolicy
{    
    /// <summary>
    /// Body for accepting consent. Both Language and Locale must be non-empty in addition to the
    /// base checks.
    /// </summary>
    public class AcceptConsentRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "locale")]
        public string Locale;
        public AcceptConsentRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language)
                && !string.IsNullOrEmpty(Locale);
        }
    }

    /// <summary>
    /// Follows the same validation scheme as the terms reply: six required userdata keys plus the
    /// reply timestamp and the secret.
    /// </summary>
    public class AcceptConsentRESTResponse : Core.GGRESTBaseResponse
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
            // A null or empty map returns null, which validateAPIResponse treats as a failure.
            // Validate already rejects that case before this is reached.
            if (userdata != null && userdata.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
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
            // Only key presence is checked. A key whose value is null still passes and contributes
            // an empty segment to the validation string.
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

        /// <summary>
        /// Body for denying consent, with the same two required fields as the accept request.
        /// </summary>
        public class DenyConsentRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "locale")]
        public string Locale;
        public DenyConsentRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language)
                && !string.IsNullOrEmpty(Locale);
        }
    }

    /// <summary>
    /// Follows the same userdata rules and the same validation string order as the consent-accept
    /// reply.
    /// </summary>
    public class DenyConsentRESTResponse : Core.GGRESTBaseResponse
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
            if (userdata != null && userdata.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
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

        /// <summary>
        /// Body for requesting a personal-data report. Language and Email must both be non-empty.
        /// </summary>
        public class ShowPersonalDataRequestRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "email")]
        public string Email;
        public ShowPersonalDataRequestRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language)
                && !string.IsNullOrEmpty(Email);
        }
    }

    /// <summary>
    /// Body for the verify-email step. It adds a non-empty verification code to the language and
    /// email of the show request.
    /// </summary>
    public class VerifyEmailForShowPersonalDataRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "email")]
        public string Email;
        
        [JsonProperty(PropertyName = "emailVerificationCode")]
        public string EmailVerificationCode;
        public VerifyEmailForShowPersonalDataRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language)
                && !string.IsNullOrEmpty(Email)
                && !string.IsNullOrEmpty(EmailVerificationCode);
        }
    }

    /// <summary>
    /// The adapter parses replies from the show, verify-email and delete personal-data calls as
    /// this type, so all three are checked with these userdata keys.
    /// </summary>
    public class ShowPersonalDataRequestRESTResponse : Core.GGRESTBaseResponse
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
            if (userdata != null && userdata.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Missing or reordered fields change the hashed text, and the reply then reaches
                // the error handler as a generic parse error.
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

        /// <summary>
        /// Body for deleting personal data. Language and Email must both be non-empty.
        /// </summary>
        public class DeletePersonalDataRequestRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "email")]
        public string Email;
        public DeletePersonalDataRequestRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language)
                && !string.IsNullOrEmpty(Email);
        }
    }

    /// <summary>
    /// Carries the same userdata keys and the same validation string order as
    /// ShowPersonalDataRequestRESTResponse.
    /// </summary>
    public class DeletePersonalDataRequestRESTResponse : Core.GGRESTBaseResponse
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
            if (userdata != null && userdata.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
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

        /// <summary>
        /// Body for fetching one text by key. Validate needs Language and TextKey; Hash is left
        /// unchecked because the adapter fills it from the header.
        /// </summary>
        public class GetTextRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "textKey")]
        public string TextKey;
        
        [JsonProperty(PropertyName = "hash")]
        public string Hash;
        public GetTextRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language)
                && !string.IsNullOrEmpty(TextKey);
        }
    }

    /// <summary>
    /// Follows the same userdata rules as the other replies; the adapter's text call checks its
    /// reply through this type.
    /// </summary>
    public class GetTextRESTResponse : Core.GGRESTBaseResponse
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
            if (userdata != null && userdata.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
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

        /// <summary>
        /// Body for fetching a whole language's content. Only Language is required, and the adapter
        /// fills Hash from the header.
        /// </summary>
        public class GetLanguageContentRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "hash")]
        public string Hash;
        public GetLanguageContentRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language);
        }
    }

    /// <summary>
    /// Holds the language text as a loosely typed value and exposes it as a dictionary or as a
    /// string. Each form is built on first access and cached. The signature covers that text form
    /// rather than any userdata.
    /// </summary>
    public class GetLanguageContentRESTResponse : Core.GGRESTBaseResponse
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        [JsonProperty(PropertyName = "languageText")]
        public object LanguageText;
        
        private Dictionary<string, string> _languageTextDict;
        public Dictionary<string, string> LanguageTextDict
        {
            get
            {
                // Computed once and cached. If the conversion returns null, it is attempted again
                // on the next access because the guard only tests for null. Nested objects or
                // arrays among the values make DeserializeObject throw here.
                if (LanguageText != null && _languageTextDict == null)
                {
                    _languageTextDict = JsonConvert.DeserializeObject<Dictionary<string, string>>(LanguageText.ToString());
                }
                return _languageTextDict;
            }
        }
        
        private string _languageTextStr;
        public string LanguageTextStr
        {
            get
            {
                // Recomputed while the cached text is empty, so an empty ToString result is never
                // cached.
                if (LanguageText != null && string.IsNullOrEmpty(_languageTextStr))
                {
                    _languageTextStr = LanguageText.ToString();
                }
                return _languageTextStr;
            }
        }

        public GetLanguageContentRESTResponse():base() { }

        /// <summary>
        /// Generates the validation string for the response. Than can be used to hash it and compare the hash with the header.
        /// </summary>
        /// <returns>The validation string.</returns>
        /// <param name="i_sharedS">I shared s.</param>
        public override string CreateValidationString(string i_sharedS)
        {
            // Builds text-timestamp-secret; for a text T and timestamp 100 the result is "T-100-"
            // followed by the secret. Unlike the userdata replies this never returns null, so the
            // Validate check on LanguageText is what rejects a reply without text.
            StringBuilder sb = new StringBuilder();
            sb.Append(LanguageTextStr).Append("-")
                .Append(ResponseTimestamp).Append("-")
                .Append(i_sharedS);

            return sb.ToString();
        }

        public override bool Validate()
        {
            return base.Validate()
                && LanguageText != null;
        }
    }

        /// <summary>
        /// Body for the user-data call. Language and Email must both be non-empty on top of the
        /// base checks.
        /// </summary>
        public class GetUserDataRESTRequest : GGRESTBaseRequest
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;
        
        [JsonProperty(PropertyName = "email")]
        public string Email;
        public GetUserDataRESTRequest() : base() { }

        public override bool Validate()
        {
            return base.Validate()
                && !string.IsNullOrEmpty(Language)
                && !string.IsNullOrEmpty(Email);
        }
    }
}
