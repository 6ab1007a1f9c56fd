/*
 * Two battle effect kinds, PARTICLE 0 and TEXT 1, the same values as OldBattleFXType.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum BattleFXType
	{
		PARTICLE = 0,
		TEXT = 1,
	}
}
