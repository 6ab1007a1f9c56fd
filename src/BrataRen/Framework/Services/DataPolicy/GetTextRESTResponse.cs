/*
 * Response carrying one localized text entry. It is checked for non-empty fields and builds a
 * hyphen-joined validation string that ends with a shared string.
 */
using Newtonsoft.Json;
using System.Text;
using BrataRen.Framework.Core;

namespace BrataRen.Framework.Services.DataPolicy
{
    public class GetTextRESTResponse : GGRESTBaseResponse
    {
        [JsonProperty(PropertyName = "language")]
        public string Language;

        [JsonProperty(PropertyName = "textKey")]
        public string TextKey;

        [JsonProperty(PropertyName = "textValue")]
        public string TextValue;

        /// <summary>
        /// With Language "en", TextKey "k" and TextValue "v", the result is "en-k-v-", then the
        /// timestamp, "-" and i_sharedS; null fields add nothing but keep their hyphens.
        /// </summary>
        public override string CreateValidationString(string i_sharedS)
        {
            StringBuilder result = new StringBuilder();
            result.Append(Language).Append("-").
                Append(TextKey).Append("-").
                Append(TextValue).Append("-").
                Append(ResponseTimestamp).Append("-").
                Append(i_sharedS);
            return result.ToString();
        }
        /// <summary>
        /// All three text fields must be non-empty on top of the base checks.
        /// </summary>
        public override bool Validate()
        {
            return
                base.Validate() &&
                !string.IsNullOrEmpty(Language) &&
                !string.IsNullOrEmpty(TextKey) &&
                !string.IsNullOrEmpty(TextValue);
        }
    }
}
