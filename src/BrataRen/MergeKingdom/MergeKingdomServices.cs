using BrataRen.Framework.Services;
using BrataRen.Framework.Services.ABTest;
using BrataRen.Framework.Services.User;

namespace BrataRen.MergeKingdom
{
    /// <summary>
    /// The game's shortcuts to the framework services it asks for by name.
    /// </summary>
    public static class MergeKingdomServices
    {
        public static IABTestService GetABTestService()
        {
            return ServiceLocator.Instance.GetService<IABTestService>();
        }

        public static IUserService GetUserService()
        {
            return ServiceLocator.Instance.GetService<IUserService>();
        }
    }
}
