/*
 * One A/B test instance as the server assigns it to the user (test, variant, slug, status and the
 * variant's JSON data) plus the time, app version and build at which the client registered it.
 */
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.ABTest
{
    public class ABTestInstanceData
    {
        public string TestKey;

        public string VariantKey;

        public string TestSlug;

        public string TestInstanceStatus;

        public JObject VariantData;

        public string RegisterTimestamp;

        public string RegisterAppVersion;

        public string RegisterBuildNumber;

        /// <summary>
        /// Deep copy: the variant data is copied too.
        /// </summary>
        public ABTestInstanceData Clone()
        {
            ABTestInstanceData clone = (ABTestInstanceData)this.MemberwiseClone();
            clone.VariantData = (this.VariantData != null) ? (JObject)this.VariantData.DeepClone() : null;
            return clone;
        }
    }
}
