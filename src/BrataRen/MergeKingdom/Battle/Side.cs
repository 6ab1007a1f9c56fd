/*
 * Sides: Ally 0 and Enemy 1 name a team, while Any 2 and None 3 are the broader and empty
 * selections.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum Side
	{
		Ally = 0,
		Enemy = 1,
		Any = 2,
		None = 3,
	}
}
