using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.SpecialOffers
{
    /// <summary>
    /// Represents a special offer.
    /// </summary>
    public class SpecialOffer
    {
        // === Public ===========================

        public SpecialOffer()
        {
        }

        /// <summary>
        /// Unique offer key.
        /// </summary>
        public string OfferKey { get; set; }

        /// <summary>
        /// Offer title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Offer description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Extra data for the offer.
        /// </summary>
        public IDictionary<string, string> Data { get; set; }

        /// <summary>
        /// Offer image URL.
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Start time of the offer in UNIX time (in seconds).
        /// </summary>
        public uint StartTime { get; set; }

        /// <summary>
        /// End time of the offer in UNIX time (in seconds).
        /// </summary>
        public uint EndTime { get; set; }

        /// <summary>
        /// Offer valid duration after assignment in seconds.
        /// </summary>
        public uint Duration { get; set; }

        /// <summary>
        /// Product ID of the offer
        /// </summary>
        public string ProductID { get; set; }

        /// <summary>
        /// Time in UNIX time (in seconds).
        /// At that time, the current user should be administered the offer.
        /// </summary>
        public uint AssignmentEndsAt { get; set; }

        // === Static ===========================

        /// <summary>
        /// Returns a new SpecialOffer instance by parsing the given JSON data.
        /// </summary>
        public static SpecialOffer Parse(string jsonData)
        {
            try
            {
                return JsonConvert.DeserializeObject<SpecialOffer>(jsonData);
            }
            catch (Exception ex)
            {
                GameBackendService.Log("[SpecialOffer][Error] Could not deserialize the response. Error details: " + ex.Message);
            }

            return null;
        }
    }
}
