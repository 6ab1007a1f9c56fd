/*
 * Banner anchors: three at the top, one centered and three at the bottom, with TopLeft as the zero
 * value.
 */
namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Banner position.
    /// </summary>
    public enum BannerPosition {
        TopLeft,
        TopCenter,
        TopRight,
        Centered,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
