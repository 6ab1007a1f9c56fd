/*
 * Crafting types: NONE is 0 and the default, and the items take 1 to 7.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum CraftingType
	{
		NONE = 0,
		SWORD = 1,
		SHIELD = 2,
		STAFF = 3,
		BREASTPLATE = 4,
		WIZARDHAT = 5,
		HORN = 6,
		TOME = 7,
	}
}
