/*
 * Segment sizes rising in value from TINY 0 to GIGANTIC 4.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum SegmentSize
	{
		TINY = 0,
		SMALL = 1,
		MEDIUM = 2,
		LARGE = 3,
		GIGANTIC = 4,
	}
}
