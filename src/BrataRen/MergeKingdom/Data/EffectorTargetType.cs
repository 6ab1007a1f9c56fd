/*
 * Effector target kinds with explicit values from 0 to 5.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum EffectorTargetType
	{
		TARGET_ENEMY = 0,
		ALL_ENEMIES = 1,
		ENEMY_LOW_HP = 2,
		ALL_ALLY = 3,
		ALLY_LOW_HP = 4,
		SELF = 5,
	}
}
