/*
 * Same members and values as BattleFXType, but it is a distinct type, so converting between the
 * two needs a cast.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum OldBattleFXType
	{
		PARTICLE = 0,
		TEXT = 1,
	}
}
