/*
 * String constants: the adapter's context name and the key for a detailed-profile flag.
 */
namespace BrataRen.Framework.Services.SocialNetwork.Facebook
{
    public static class FacebookAdapterServiceConsts
    {
        public const string CONTEXT_NAME = "FacebookAdapterService";
        public const string FACEBOOK_DETAILED_PROFILE_FLAG = "FacebookDetailedProfileFlag";
    }
}
