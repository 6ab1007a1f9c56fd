/*
 * Battle side, PLAYER 0 or ENEMY 1; it is a separate type from the Battle namespace's Side enum.
 */
namespace BrataRen.MergeKingdom.Controllers
{
	public enum BattleSide
	{
		PLAYER,
		ENEMY,
	}
}
