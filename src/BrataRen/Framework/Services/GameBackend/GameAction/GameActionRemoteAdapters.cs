/*
 * Defines the one remote call for game actions. A request goes to Do and the outcome comes back
 * through a success callback or an exception callback. The constants name the handleGameAction
 * event and its type and data attributes.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.GameAction
{
    internal static class GameActionGBSModuleConsts
    {
        public static class GSEvent
        {
            public const String HANDLE_GAME_ACTION                    = "handleGameAction";
            public const String HANDLE_GAME_ACTION__ATTR__GAME_ACTION_TYPE = "gameActionType";
            public const String HANDLE_GAME_ACTION__ATTR__GAME_ACTION_DATA = "gameActionData";
        }
    }

    public interface IGameActionRemoteAdapter
    {
        void Do( GameActionRemoteRequest  actionRequest, Action<GameActionRemoteResponse> onSuccess, Action<GameBackendServiceException> onError );
    }
    
}
