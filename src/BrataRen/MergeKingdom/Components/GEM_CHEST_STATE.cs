/*
 * Gem chest states: NULL is 0 and the default, FULL is 1 and EMPTY is 2.
 */
namespace BrataRen.MergeKingdom.Components
{
	public enum GEM_CHEST_STATE
	{
		NULL = 0,
		FULL = 1,
		EMPTY = 2,
	}
}
