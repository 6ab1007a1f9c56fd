/*
 * Delegate that accepts or rejects a variant by inspecting its JSON data.
 */
using Newtonsoft.Json.Linq;

namespace BrataRen.Framework.Services.ABTesting
{
    public delegate bool VariantValidationHandler(JObject variant);
}
