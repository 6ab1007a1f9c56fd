/*
 * Harvester states, implicitly numbered from Idle 0 to Sleeping 6.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum HarvesterState
	{
		Idle,
		PickedUp,
		Order,
		Moving,
		Harvest,
		Tired,
		Sleeping,
	}
}
