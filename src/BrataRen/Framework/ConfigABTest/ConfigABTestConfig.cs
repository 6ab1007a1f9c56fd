/*
 * Holds the request kind, the configEP and abtestEP targets, and the app, version and platform
 * identifiers.
 */
namespace BrataRen.Framework.ConfigABTest
{
    public struct ConfigABTestConfig
    {
        public RequestType requestType;

        public string configEP;
        public string abtestEP;

        public string appVersion;
        public string appId;
        public string platformId;
    }
}
