/*
 * A test instance the user has left, with the time (epoch seconds), app version and build at
 * which it was left.
 */
using Newtonsoft.Json;

namespace BrataRen.Framework.Services.ABTest
{
    public class ABTestInstanceHistoryData
    {
        public ABTestInstanceData TestInstance;

        public string ExitTimestamp;

        public string ExitAppVersion;

        public string ExitBuildNumber;

        [JsonConstructor]
        private ABTestInstanceHistoryData()
        {
        }

        public ABTestInstanceHistoryData(ABTestInstanceData i_testInstance, string i_exitTimestamp, string i_exitAppVersion, string i_exitBuildNumber)
        {
            this.TestInstance = i_testInstance;
            this.ExitTimestamp = i_exitTimestamp;
            this.ExitAppVersion = i_exitAppVersion;
            this.ExitBuildNumber = i_exitBuildNumber;
        }
    }
}
