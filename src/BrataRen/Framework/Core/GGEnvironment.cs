/*
 * Deployment environments; UNKNWON is listed first, so it is the zero default.
 */
using BrataRen.Framework.Core;

namespace BrataRen.Framework.Core
{
    /// <summary>
    /// Brataren environments.
    /// </summary>
    public enum GGEnvironment
    {
        UNKNWON,
        DEVELOPMENT,
        TEST,
        STAGING,
        PRODUCTION
    }
}
