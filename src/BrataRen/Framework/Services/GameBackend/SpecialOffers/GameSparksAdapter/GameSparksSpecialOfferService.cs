/*
 * Fetches the current special offer from GameSparks through a "getSpecialOffer" event and keeps
 * the last result in a static cache. A cached offer is returned before any session check, so it is
 * served even without GameSparks authentication. Otherwise the call needs a session and a user ID
 * from IUserService. The response then either fills the cache, clears it when the server returns
 * no offer data, or is reported as an error.
 */
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;
using BrataRen.Framework.Services.UserService;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.Framework.Services.GameBackend.SpecialOffers.GameSparksAdapter
{
    class GameSparksSpecialOfferService : ISpecialOfferService
    {
        /// <summary>
        /// Static, so the cache is shared by every instance and outlives any single service object.
        /// </summary>
        private static SpecialOffer _specialOffer = null;

        // === Public ===========================

        public GameSparksSpecialOfferService()
        {
        }

        /// <summary>
        /// Request a retrival of current special offer.
        /// </summary>
        public void GetSpecialOffer(Action<SpecialOffer> onSuccess, Action<GameBackendServiceException> onError, bool getFromCacheWhenPossible = true)
        {
            // Passing false forces a request even when an offer is cached, and a null cache also
            // forces one.
            if (getFromCacheWhenPossible && _specialOffer != null)
            {
                GameBackendService.Log("[GameSparksSpecialOfferService] Using the special offer data from cache");
                onSuccess(_specialOffer);
                return;
            }

            if (!GS.Authenticated)
            {
                onError(new GameBackendServiceException("You are not authenticated to the GameSparks service. You must complete the authentication to continue."));
                return;
            }

            // The helper returns null instead of throwing when the user service is missing or
            // fails.
            string servogramUserID = _getServogramUserID();

            if (servogramUserID == null)
            {
                onError(new GameBackendServiceException
                    ("Failed to get special offers, because Servogram User ID could not be get from the user service."));
                return;
            }

            // The platform attribute is always sent as the fixed value "android".
            string platform = "android";

            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("getSpecialOffer")
                .SetEventAttribute("servogramUserID", servogramUserID)
                .SetEventAttribute("platform", platform)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        try
                        {
                            GSData specialOfferData = response.ScriptData.GetGSData("result").GetGSData("data");

                            // Clearing the cache here makes the next call send a new request
                            // instead of reusing an older offer.
                            if (specialOfferData == null)
                            {
                                GameBackendService.Log("[GameSparksSpecialOfferService] No available special offers.");
                                _specialOffer = null;
                                onSuccess(null); // Success, but no offers available.
                            }
                            else
                            {
                                // SpecialOffer.Parse returns null for JSON it cannot deserialize.
                                // That case also reaches onSuccess with null and leaves the cache
                                // empty.
                                _specialOffer = SpecialOffer.Parse(specialOfferData.JSON);
                                onSuccess(_specialOffer);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Also reached if the caller's onSuccess throws, so a handler can
                            // receive both callbacks for one response.
                            onError(new GameBackendServiceException
                                ("Could not read response of GetSpecialOffer. Error details: " + ex.Message));
                        }
                    }
                    else
                    {
                        onError(new GameBackendServiceException
                            ("Could not get special offers. Error details: " + response.Errors.JSON,
                            response.Errors.JSON));
                    }
                });
        }

        /// <summary>
        /// Any exception from the lookup is logged and mapped to null, which GetSpecialOffer treats
        /// as a failure.
        /// </summary>
        private string _getServogramUserID()
        {
            try
            {
                return ServiceLocator.Instance.GetService<IUserService>().GetUserID();
            }
            catch (Exception ex)
            {
                GameBackendService.Log("Could not get the Servogram User ID from the UserService. Error details: " + ex.Message);
            }

            return null;
        }
    }
}
