/*
 * Exposes a settable PictureImplementation so that picture handling can be swapped in.
 */
namespace BrataRen.Framework.Services.SocialNetwork.Facebook
{
    /// <summary>
    /// Interface for a object wrapping a FBPicture, in a loosely coupled way.
    /// </summary>
    public interface IFacebookPictures
    {
        PictureImplementation fbPicture { get; set; }
    }
}
