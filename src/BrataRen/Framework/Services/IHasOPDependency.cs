/*
 * Hands a service a provider it depends on, through RegisterProvider; the interface is marked
 * Obsolete.
 */
using System;

namespace BrataRen.Framework.Services
{
    [Obsolete("Deprecated for GGFramework V2 implementation. Use service constructor with dependency list.")]
    public interface IHasOPDependency<TProviderType>
    {
        void RegisterProvider(TProviderType provider);
    }
}
