/*
 * Gear slots WEAPON 0, BODY 1 and ACCESSORY 2, matching CraftingCategory value for value.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum GearSlotType
	{
		WEAPON = 0,
		BODY = 1,
		ACCESSORY = 2,
	}
}
