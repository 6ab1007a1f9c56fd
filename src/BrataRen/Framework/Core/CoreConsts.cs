/*
 * Shared constants for the core framework: the SDK version, context key names, a literal
 * exception-message token and a log colour.
 */
namespace BrataRen.Framework.Core
{
    public static class CoreConsts
    {
        /// <summary>
        /// GG SDK version.
        /// </summary>
        public const string SDK_VERSION = "2.1.7";

        public const string CONTEXT_KEY__SDK_VERSION = "SDKVersion";

        public const string EXCEPTION__MESSAGE__SOURCE_KEY = "{_SOURCE_}";

        public const string LOG_COLOR__RED = "#ff0000";

        /// <summary>
        /// Core framework context.
        /// </summary>
        public static class Context
        {
            /// <summary>
            /// Name of the common context in which the keys below are looked up.
            /// </summary>
            public const string NAME = "ctx/common";

            public const string KEY__FORCE_DISABLE = "forcedisable";

            /// <summary>
            /// Digest part of Api requests payload. 
            /// </summary>
            public const string KEY__GG_API_SHARED_SECRET = "shared_s";
        }
    }
}
