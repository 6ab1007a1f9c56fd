using BrataRen.Framework.Services.SocialNetwork.Facebook;
using BrataRen.Framework.Services.GameBackend.Social.Adapter.Facebook.GameSparks;
using BrataRen.Framework.Services.GameBackend.Social.Adapter.Facebook.Mock;

namespace BrataRen.Framework.Services.GameBackend.Social
{
    public static class SocialManagerFactory
    {
        /// <summary>
        /// Create a social manager based on the given social network type and adapter type.
        /// Currently "Gamesparks" is the one available adapter type; otherwise the mock adapter is used.
        /// </summary>
        /// <param name="socialType">"facebook"</param>
        /// <param name="adapterType">"Gamesparks"</param>
        /// <returns>The ISocial object or null.</returns>
        public static ISocial GetSocialManager(string socialType, string adapterType = null)
        {
            if ("facebook" == socialType)
            {
                if ("Gamesparks" == adapterType)
                {
                    if (!ServiceLocator.Instance.HasService<IFacebook>())
                    {
                        GameBackendService.Log("Facebook services required for Social integrations. Please initialize Facebook first.");
                        return null;
                    }

                    return new SocialManager(
                        new GameSparksFacebookAdapter(ServiceLocator.Instance.GetService<IFacebook>()));
                }

                GameBackendService.LogMock("[SocialManagerFactory] Using the mock adapter for the Facebook social adapter.");
                return new SocialManager(new MockFacebookAdapter());
            }

            GameBackendService.Log("Social network type " + socialType + " is not supported!");
            return null;
        }
    }
}
