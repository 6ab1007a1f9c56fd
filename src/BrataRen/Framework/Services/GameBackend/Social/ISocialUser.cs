/*
 * A social network user with a backend Id, a network user ID and type, online, invited and name
 * fields, an avatar URL, and extra string data.
 */
using System.Collections.Generic;


namespace BrataRen.Framework.Services.GameBackend.Social
{
    public interface ISocialUser
    {
        string Id { get; set; }
        string SocialNetworkUserId { get; set; }
        string SocialNetworkType { get; set; }
        bool IsOnline { get; set; }
        string Name { get; set; }
        string AvatarUrl { get; set; }
        bool IsInvited { get; set; }
        IDictionary<string, string> Data { get; set; }
    }
}
