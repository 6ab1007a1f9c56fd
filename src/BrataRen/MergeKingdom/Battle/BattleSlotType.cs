/*
 * Battle slot kinds: MELEE 0, RANGED 1 and RESERVED 2.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum BattleSlotType
	{
		MELEE = 0,
		RANGED = 1,
		RESERVED = 2,
	}
}
