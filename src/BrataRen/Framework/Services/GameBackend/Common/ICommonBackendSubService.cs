/*
 * Common backend calls. GetCurrentServerUTC takes a string and calls back with a string and two
 * nullable doubles, and GetApplicationSettings loads RemoteAppSettings for an application ID. Both
 * report failure through a GameBackendServiceException callback instead of returning a value.
 */
using System;

namespace BrataRen.Framework.Services.GameBackend.Common
{
    public interface ICommonBackendSubService
    {
        /// <summary>
        /// Gets the current server date.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void GetCurrentServerUTC(string i_callbackPayload, Action<string, double?, double?> onSuccess, Action<GameBackendServiceException> onError);

        /// <summary>
        /// Load the available application settings in console.
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void GetApplicationSettings(string i_applicationID, Action<RemoteAppSettings> onSuccess, Action<GameBackendServiceException> onError);
    }
}
