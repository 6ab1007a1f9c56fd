/*
 * Craft node item states with explicit values from 0 to 4.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum CraftNodeItemState
	{
		MERGE_3 = 0,
		MERGE_5 = 1,
		SOURCE = 2,
		AVAILABLE = 3,
		NOT_AVAILABLE = 4,
	}
}
