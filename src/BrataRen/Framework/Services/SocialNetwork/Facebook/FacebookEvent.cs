/*
 * Facebook service events, from init and login through score updates to errors.
 */
namespace BrataRen.Framework.Services.SocialNetwork.Facebook
{
    public enum FacebookEvent
    {
        LOGGED_IN,
        LOGGED_OUT,
        SCORE_UPDATE,
        INIT_COMPLETE,
        FACEBOOK_PROVIDER_ERROR
    }
}
