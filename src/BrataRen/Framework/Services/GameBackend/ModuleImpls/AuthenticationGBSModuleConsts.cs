/*
 * Holds the backend event names for mapping a user to Servogram and for asking whether the player
 * is active. It also holds the attribute keys for the active flag and the inactivity reason.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.ModuleImpls
{
    internal static class AuthenticationGBSModuleConsts
    {
        public static class GSEvent
        {
            public const String SERVOGRAM_USER_ID_MAPPING                     = "mapUserWithServogram";
            public const String IS_PLAYER_ACTIVE                              = "isPlayerActive";
            public const String IS_PLAYER_ACTIVE__ATTR__IS_ACTIVE             = "isActive";
            public const String IS_PLAYER_ACTIVE__ATTR__INACTIVE_REASON       = "reason";
        }
    }
}
