/*
 * Target platforms the framework tells apart; UNKNOWN is the zero default.
 */
namespace BrataRen.Framework.Core
{
    /// <summary>
    /// Brataren platform.
    /// </summary>
    public enum GGPlatform
    {
        UNKNOWN,
        UNITY_EDITOR,
        IOS,
        ANDROID,
        AMAZON
    }
}
