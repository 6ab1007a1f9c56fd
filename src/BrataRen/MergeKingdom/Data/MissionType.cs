/*
 * Mission kinds with explicit values from 0 to 6.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum MissionType
	{
		HEAL_LAND = 0,
		MERGE = 1,
		MERGE_ACTION = 2,
		CREATE = 3,
		HAVE_CP = 4,
		GO_ON_QUEST = 5,
		HARVEST_FROM = 6,
	}
}
