/*
 * Contract for a request that is run with Execute and released with Destroy; the interface itself
 * sets no order between the two calls.
 */
namespace BrataRen.Framework.Services.Store
{
	public interface IStoreRequest
	{
		void Destroy();
		void Execute();
	}
}
