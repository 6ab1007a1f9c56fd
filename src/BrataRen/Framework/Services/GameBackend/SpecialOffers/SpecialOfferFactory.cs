using BrataRen.Framework.Services.GameBackend.SpecialOffers.GameSparksAdapter;
using BrataRen.Framework.Services.GameBackend.SpecialOffers.Mock;

namespace BrataRen.Framework.Services.GameBackend.SpecialOffers
{
    /// <summary>
    /// Method used to produce object which implements ISpecialOfferService
    /// </summary>
    public static class SpecialOfferFactory
    {
        /// <summary>
        /// Create an adapter based on the given type.
        /// Currently "Gamesparks" is the one and only adapter available; otherwise the mock adapter is used.
        /// </summary>
        /// <param name="type">"Gamesparks"</param>
        /// <returns>ISpecialOfferService object.</returns>
        public static ISpecialOfferService GetSpecialOfferServiceAdapter(string type = null)
        {
            if (type == "Gamesparks")
            {
                return new GameSparksSpecialOfferService();
            }

            GameBackendService.LogMock("[SpecialOfferFactory] Using the mock adapter for the special offer service.");
            return new MockSpecialOfferService();
        }
    }
}
