/*
 * A social network adapter behind SocialManager: the ISocial calls, carried out for one network.
 */
namespace BrataRen.Framework.Services.GameBackend.Social
{
    public interface ISocialAdapter : ISocial
    {
    }
}
