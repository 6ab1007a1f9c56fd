/*
 * Quest states, implicitly numbered from Empty 0 to Cooldown 4.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum QuestState
	{
		Empty,
		Available,
		InProgress,
		Complete,
		Cooldown,
	}
}
