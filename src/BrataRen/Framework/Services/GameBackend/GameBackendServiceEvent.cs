/*
 * Authentication outcome events raised by the game backend, either success or error.
 */
namespace BrataRen.Framework.Services.GameBackend
{
    public enum GameBackendServiceEvent
    {
        AUTHENTICATION_SUCCESS,
        AUTHENTICATION_ERROR
    }
}
