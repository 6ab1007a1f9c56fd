/*
 * Device class for ads, either mobile or tablet; MOBILE is the zero default.
 */
namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Ad device type.
    /// </summary>
    public enum AdDeviceType {
        MOBILE,
        TABLET
    }
}
