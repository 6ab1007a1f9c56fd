/*
 * Service contract that returns user and device identifiers as strings plus a first-install flag,
 * on top of whatever IService requires.
 */
namespace BrataRen.Framework.Services.User
{
	public interface IUserService : IService
	{
		string GetUserID();
		string GetIDFA();
		bool IsFirstInstall();
		string GetDeviceID();
	}
}
