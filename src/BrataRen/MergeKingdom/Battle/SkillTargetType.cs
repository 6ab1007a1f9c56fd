/*
 * Skill target rules, implicitly numbered from Self 0 to Attacker 14, so inserting a member
 * mid-list renumbers every member after it.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum SkillTargetType
	{
		Self,
		AutoAttackTarget,
		AllEnemies,
		LowestHPEnemy,
		HighestHPEnemy,
		FarthestEnemies,
		NearestEnemies,
		RandomEnemy,
		AllAllies,
		LowestHPAlly,
		NearestAlly,
		AreaSelfRadius,
		FromMainEffector,
		UltimateTargets,
		Attacker,
	}
}
