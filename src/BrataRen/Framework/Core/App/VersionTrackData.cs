/*
 * Stores version-tracking state as JSON: the list of change records plus the last tracked version,
 * its build number and a current index.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrataRen.Framework.Core.App
{
    public class VersionTrackData
    {
        /// <summary>
        /// Stays null when the JSON has no such key, so readers should check before adding to it.
        /// </summary>
        [JsonProperty(PropertyName = "versionChangeHistory")]
        public List<VersionChangeRecord> VersionChangeHistory;

        [JsonProperty(PropertyName = "lastTrackedVersion")]
        public string LastTrackedVersion;

        [JsonProperty(PropertyName = "lastTrackedBuildNumber")]
        public int LastTrackedBuildNumber;

        [JsonProperty(PropertyName = "currentIndex")]
        public int CurrentIndex;

        public string ToLogString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
