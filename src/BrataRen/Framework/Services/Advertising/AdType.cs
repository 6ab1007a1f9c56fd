/*
 * Kinds of ad, with UNKOWN listed first so that it is the default zero value.
 */
namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Ad type.
    /// </summary>
    public enum AdType {
        UNKOWN,
        BANNER,
        INTERSTITIAL,
        REWARDED_VIDEO
    }
}
