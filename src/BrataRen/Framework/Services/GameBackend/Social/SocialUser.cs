/*
 * Holds one social contact's profile and can build it from a GameSparks friend entry.
 * GetSocialUserFromFriendData copies the entry's "data" object into a string dictionary and reads
 * the flags and text fields. It returns null instead of throwing when the entry cannot be read.
 */
using System;
using System.Collections.Generic;
using GameSparks.Core;
using Newtonsoft.Json;

namespace BrataRen.Framework.Services.GameBackend.Social
{
    /// <summary>
    /// A data holder with settable properties. The constructors differ only in whether Data is
    /// filled, and SocialNetworkUserId and SocialNetworkType are set afterwards through the
    /// properties.
    /// </summary>
    public class SocialUser : ISocialUser
	{
	    /// <summary>
	    /// Leaves every property at its default: strings and Data null, flags false.
	    /// </summary>
	    public SocialUser()
	    {

        }

        /// <summary>
        /// Data stays null with this constructor.
        /// </summary>
        public SocialUser(string id, string name, bool isOnline, string avatarUrl, bool isInvited) {
            Id = id;
            Name = name;
            IsOnline = isOnline;
            AvatarUrl = avatarUrl;
            IsInvited = isInvited;
        }

        public SocialUser(string id, string name, bool isOnline, string avatarUrl, bool isInvited, IDictionary<string, string> data)
        {
            Id = id;
            Name = name;
            IsOnline = isOnline;
            AvatarUrl = avatarUrl;
            IsInvited = isInvited;
            Data = data;
        }

        public string Id { get; set; }

        public string SocialNetworkUserId { get; set; }

        public string SocialNetworkType { get; set; }

        public bool IsOnline { get; set; }

        public string Name { get; set; }

        public string AvatarUrl { get; set; }

        public bool IsInvited { get; set; }

        /// <summary>
        /// Values are strings, and GetSocialUserFromFriendData converts every value it keeps with
        /// ToString.
        /// </summary>
        public IDictionary<string, string> Data {get; set;}

        /// <summary>
        /// Parse GSData which it gets from GameSparks. That data refers to a user friend data. 
        /// </summary>
        public static SocialUser GetSocialUserFromFriendData(GSData friend)
        {
            // This empty dictionary is replaced by the parsed result a few lines below.
            IDictionary<string, object> friendCustomDataDict = new Dictionary<string, object>();
            IDictionary<string, string> friendCustomData = new Dictionary<string, string>();

            try
            {
                // A missing "data" field makes this line throw, which the outer catch turns into a
                // null result.
                string customData = friend.GetGSData("data").JSON;

                // The cast assumes the JSON is an object, and anything else throws and leads to a
                // null result.
                friendCustomDataDict = (Dictionary<string, object>)GSJson.From(customData);

                foreach (var key in friendCustomDataDict.Keys)
                {
                    // Null values are dropped so that ToString cannot fail. For example,
                    // {"level":5,"tag":null} becomes {"level":"5"}.
                    if (friendCustomDataDict[key] != null)
                    {
                        friendCustomData.Add(key, friendCustomDataDict[key].ToString());
                    }
                }

                // A missing flag is treated as false, and isInvited below is handled the same way.
                bool? isOnline = friend.GetBoolean("isOnline");

                if (isOnline == null)
                {
                    isOnline = false;
                }

                bool? isInvited = friend.GetBoolean("isInvited");

                if (isInvited == null)
                {
                    isInvited = false;
                }

                var socialUser = new SocialUser(
                    friend.GetString("id"),
                    friend.GetString("name"),
                    (bool)isOnline,
                    friend.GetString("avatarUrl"),
                    (bool)isInvited,
                    friendCustomData);

                // Optional fields get their own try, so a failure here only logs and the user is
                // still returned.
                try
                {
                    socialUser.SocialNetworkType = friend.GetString("socialConnectionType");
                }
                catch (Exception ex)
                {
                    GameBackendService.Log("Could not get the social connection type from the 'GetSocialUserFromFriendData' call. Error details: " + ex.Message);
                }

                try
                {
                    socialUser.SocialNetworkUserId = friend.GetString("socialUserID");
                }
                catch (Exception ex)
                {
                    GameBackendService.Log("Could not get the social user ID from the 'GetSocialUserFromFriendData' call. Error details: " + ex.Message);
                }

                return socialUser;
            }
            catch (Exception ex)
            {
                GameBackendService.Log("Could not parse custom data for friend. Error details: " + ex.Message);
            }

            // Reached only through the outer catch, so callers must handle a null result.
            return null;
        }
    }
}
