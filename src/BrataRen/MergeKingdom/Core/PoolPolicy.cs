/*
 * Pooling policies: EXPLICIT is 0 and the default, and ON_DISABLE is 1.
 */
namespace BrataRen.MergeKingdom.Core
{
	public enum PoolPolicy
	{
		EXPLICIT = 0,
		ON_DISABLE,
	}
}
