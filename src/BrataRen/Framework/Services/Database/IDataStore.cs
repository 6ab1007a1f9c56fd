/*
 * First-generation key-value store: a provider with the read and write sides and listeners.
 */
using BrataRen.Framework.Core.EventSystem;

namespace BrataRen.Framework.Services.Database
{
    public interface IDataStore : IProvider, IRDataStore, IWDataStore, IListenable<object>
    {
    }
}
