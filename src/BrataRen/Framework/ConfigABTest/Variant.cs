/*
 * Pairs a variant's key with its JSON data, held as a JObject.
 */
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.ConfigABTest
{
    public struct Variant
    {
        public string key;
        public JObject data;
    }
}
