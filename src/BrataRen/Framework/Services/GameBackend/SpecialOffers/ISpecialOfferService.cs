using System;

namespace BrataRen.Framework.Services.GameBackend.SpecialOffers
{
    /// <summary>
    /// Special offer service.
    /// </summary>
    public interface ISpecialOfferService
    {
        /// <summary>
        /// Returns a specialOffer RO. 
        /// If getFromCacheWhenPossible is true then return a cached version of the so. Before the caching, make a validation of 
        /// the cached specialOffer, then verfiy if the cached specialOffer is still available (TimeBetweenOffersMinutes). 
        /// </summary>
        /// <param name="onSuccess">On success.</param>
        /// <param name="onError">On error.</param>
        void GetSpecialOffer(Action<SpecialOffer> onSuccess, Action<GameBackendServiceException> onError, bool getFromCacheWhenPossible = true);
    }
}
