/*
 * Sub-context of the A/B test service, "ctx/abservice". Optional keys the start may set before the
 * service awakes: "abservicetimeoutvalue" (float, seconds per API call) and "testimplementations"
 * (List<ITestImpl>).
 */
using BrataRen.Framework.Context;

namespace BrataRen.Framework.Services.ABTest
{
    public class ABTestServiceContextDef : ISubContextDef
    {
        public const string NAME = "ctx/abservice";

        public void Init()
        {
        }

        public bool Validate(out string i_notValidatedReason)
        {
            i_notValidatedReason = null;
            return true;
        }
    }
}
