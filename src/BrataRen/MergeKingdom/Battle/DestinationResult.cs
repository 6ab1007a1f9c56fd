/*
 * Destination outcomes: InRange 0, FoundTarget 1 and CantFindTarget 2.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum DestinationResult
	{
		InRange,
		FoundTarget,
		CantFindTarget,
	}
}
