/*
 * Hero collection card states: Unlocked 0 (the default), Discovered 1 and Locked 2.
 */
namespace BrataRen.MergeKingdom.Controllers
{
	public enum HeroCollectionCardState
	{
		Unlocked,
		Discovered,
		Locked,
	}
}
