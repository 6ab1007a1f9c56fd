/*
 * Attack delivery kinds for battle skills: Melee 0, Projectile 1 and Spell 2.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum BattleSkillAttackType
	{
		Melee = 0,
		Projectile = 1,
		Spell = 2,
	}
}
