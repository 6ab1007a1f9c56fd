/*
 * Declares a callback type that receives the StoreItemData of a purchased product, which is why
 * the Data namespace is imported.
 */
using BrataRen.MergeKingdom.Data;

namespace BrataRen.Framework.Services.Store
{
	public delegate void OnPurchaseProductHandler(StoreItemData product);
}
