/*
 * Facing is valued Right 0, Left 1 and None 2, so an unset value reads as Right, not None.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum Facing
	{
		Right,
		Left,
		None,
	}
}
