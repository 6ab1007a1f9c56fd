/*
 * Mission states: New 0, Normal 1, Completed 2 and Cooldown 3.
 */
namespace BrataRen.MergeKingdom.Components
{
	public enum MissionState
	{
		New = 0,
		Normal = 1,
		Completed = 2,
		Cooldown = 3,
	}
}
