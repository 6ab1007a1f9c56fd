/*
 * Selects config only, A/B test only, both, or a test with multiple configs.
 */
namespace BrataRen.Framework.ConfigABTest
{
    public enum RequestType
    {
        CONFIG_ONLY,
        ABTEST_ONLY,
        CONFIG_ABTEST,
        ABTEST_MULTIPLECONFIG
    }
}
