/*
 * Splits a friend list into those who installed and those who did not.
 */
namespace BrataRen.Framework.Services.GameBackend.Social
{ 
    public enum FriendListType
    { 
		INSTALLED,
		NOT_INSTALLED
    }
}
