/*
 * Crafting categories WEAPON 0, BODY 1 and ACCESSORY 2, the same values as GearSlotType.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum CraftingCategory
	{
		WEAPON = 0,
		BODY = 1,
		ACCESSORY = 2,
	}
}
