/*
 * Build modes, with DEBUG as the zero default.
 */
namespace BrataRen.Framework.Core
{
    /// <summary>
    /// Brataren mode.
    /// </summary>
    public enum GGMode
    {
        DEBUG,
        PRODUCTION,
        PRODUCTION_DEBUG
    }
}
