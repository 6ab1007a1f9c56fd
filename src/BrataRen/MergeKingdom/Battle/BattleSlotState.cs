/*
 * Battle slot states numbered 0 to 3; EMPTY is 0 and so the default for an unset field.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum BattleSlotState
	{
		EMPTY = 0,
		POSITION_ON = 1,
		FULL = 2,
		BATTLE = 3,
	}
}
