/*
 * Authenticate reports through one success or error callback, IsAuthenticated gives the current
 * state, and IsPlayerActive returns a flag and a string.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.Authentication
{
    public interface IAuthentication
    {
        bool IsAuthenticated { get; }
        void Authenticate(Action onSuccess, Action<GameBackendServiceException> onError);
        void IsPlayerActive(Action<bool, string> onSuccess, Action<GameBackendServiceException> onError);
    }
}
