/*
 * Gear property kinds with explicit values from 0 to 6.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum GearPropertyType
	{
		ADD_DAMAGE = 0,
		ADD_HP = 1,
		ADD_ARMOR = 2,
		ADD_SKILL_DAMAGE = 3,
		ADD_CRIT = 4,
		ADD_BLOCK = 5,
		ADD_ATTACK_SPEED = 6,
	}
}
