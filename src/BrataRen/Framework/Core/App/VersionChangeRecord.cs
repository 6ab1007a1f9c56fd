/*
 * Records one version change as a JSON object whose key names are fixed by the attributes, so
 * renaming a field keeps the stored keys unchanged.
 */
using Newtonsoft.Json;

namespace BrataRen.Framework.Core.App
{
    public class VersionChangeRecord
    {
        [JsonProperty(PropertyName = "index")]
        public int Index;
        [JsonProperty(PropertyName = "action")]
        public EnumAction Action;
        [JsonProperty(PropertyName = "timestamp")]
        public string Timestamp;
        [JsonProperty(PropertyName = "fromVersion")]
        public string FromVersion;
        [JsonProperty(PropertyName = "fromBuildNumber")]
        public int FromBuildNumber;
        [JsonProperty(PropertyName = "toVersion")]
        public string ToVersion;
        [JsonProperty(PropertyName = "toBuildNumber")]
        public int ToBuildNumber;

        /// <summary>
        /// Serializes every public field with Newtonsoft's default settings, giving a one-line JSON
        /// string for logs.
        /// </summary>
        public string ToLogString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
