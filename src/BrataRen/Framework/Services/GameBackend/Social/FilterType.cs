/*
 * Friend filter: all friends, app users only, or non-app users only.
 */
namespace BrataRen.Framework.Services.GameBackend.Social
{ 
    public enum FilterType
    { 
		ALL,
        APP_USERS,
        NON_APP_USERS
    }
}
