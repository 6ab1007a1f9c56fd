using System;
using BrataRen.Framework.Services.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BrataRen.Framework.Services.ABTesting
{
    /// <summary>
    /// Class that stores all data related to an A/B test instance.
    /// </summary>
    public struct GABTest
    {
        public readonly string TestKey;
        public readonly string VariantKey;
        public readonly DateTime EndDate;
        public readonly JObject Variant;

        /// <summary>
        /// Method to tell if given test is currently active.
        /// </summary>
        public bool IsActive => EndDate.CompareTo(DateTime.UtcNow) > 0;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="testKey">Test key of the A/B test instance.</param>
        /// <param name="variantKey">Variant key of the A/B test instance.</param>
        /// <param name="endDate">Day that test will end at.</param>
        /// <param name="variant">Remote configuration parameters of the A/B test instance.</param>
        [JsonConstructor]
        public GABTest(string testKey, string variantKey, DateTime endDate, JObject variant)
        {
            TestKey = testKey;
            VariantKey = variantKey;
            EndDate = endDate;
            Variant = variant;
        }

        /// <summary>
        /// Override for printing method.
        /// </summary>
        /// <returns>Test values neatly packed in a string.</returns>
        public override string ToString() => $"[Test: {TestKey}, {VariantKey}, {EndDate}]";

        internal bool Validate( VariantValidationHandler validator ) => validator( Variant );
    }
}
