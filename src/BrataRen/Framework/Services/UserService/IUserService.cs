/*
 * User identity provider backed by an IDataStore, which returns the user ID and the IDFA.
 */
using BrataRen.Framework.Services.Database;

namespace BrataRen.Framework.Services.UserService
{
    /// <summary>
    /// User service interface.
    /// </summary>
    public interface IUserService: IProvider, IHasOPDependency<IDataStore>
    {
        string GetUserID();

        string GetIDFA();
    }
}
