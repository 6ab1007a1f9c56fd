/*
 * Shop item categories valued 0 to 7; EMPTY is 6, not 0, so an unset field reads as HERO.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum ShopItemCategory
	{
		HERO = 0,
		BUILDING = 1,
		ITEM = 2,
		CHEST = 3,
		TIMED_ITEM = 4,
		CASH_ITEM = 5,
		EMPTY = 6,
		GEAR = 7,
	}
}
