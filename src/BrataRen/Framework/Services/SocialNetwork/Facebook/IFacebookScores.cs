/*
 * Exposes a settable ScoreImplementation so that score handling can be swapped in.
 */
namespace BrataRen.Framework.Services.SocialNetwork.Facebook
{
    /// <summary>
    /// Interface for a object wrapping a FBScore, in a loosely coupled way.
    /// </summary>
    public interface IFacebookScores
    {
        ScoreImplementation fbScore { get; set;}
    }
}
