/*
 * Groups the user service's fixed strings: persistence key names, an identifier placeholder, two
 * sets of specific identifiers and the context name and key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Services.User
{
    public static class UserServiceConsts
    {
        public const string SDK_VERSION = "2.2.2";

        /// <summary>
        /// Key names under which the user and device identifiers are stored; changing them stops
        /// earlier stored values from being found.
        /// </summary>
        public const string PERSISTENCY__USER_ID_KEY = "userService_UserId";
        public const string PERSISTENCY__DEVICE_ID_KEY = "userService_DeviceId";

        /// <summary>
        /// internal limits these constants and the two sets below to this assembly.
        /// </summary>
        internal const string MOCK_IDFA_GAID = "Mock_IDFA_GAID";

        /// <summary>
        /// A HashSet gives constant-time membership checks; the set is static readonly, so the
        /// reference cannot change, but its contents can still be modified at runtime.
        /// </summary>
        internal static readonly HashSet<string> BLACKLISTED_DEVICE_ID_MAP = new HashSet<string>(new string[] {
            "cd9e459ea708a948d5c2f5a6ca8838cf"
        });

        internal static readonly HashSet<string> KNOWN_DUPLICATE_USER_ID_MAP =
            new HashSet<string> (new string[] {
                "0123456789abcdef0123456789abcdef"
            });

        /// <summary>
        /// A nested class, so these are reached as UserServiceConsts.Context.NAME and
        /// UserServiceConsts.Context.KEY__SKIP_DEVICE_ID_USAGE.
        /// </summary>
        public static class Context
        {
            public const string NAME = "UserService";
            public const string KEY__SKIP_DEVICE_ID_USAGE = "skipdeviceidusage";
        }
    }
}
