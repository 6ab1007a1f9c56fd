/*
 * Movement results: StillMoving 0, Arrived 1 and Invalid 2.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum MovementResult
	{
		StillMoving = 0,
		Arrived = 1,
		Invalid = 2,
	}
}
