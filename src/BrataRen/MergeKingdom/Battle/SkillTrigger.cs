/*
 * Skill trigger kinds: None is -1, so implicit numbering starts Passive at 0 and ends
 * AllAttacksReceived at 15, and kNumSkillTriggers equals 16, a count that leaves out None.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum SkillTrigger
	{
		None = -1,
		Passive,
		AutoAttack,
		AutoAttackHit,
		SelfUltimate,
		SelfUltimateTargets,
		AllyUltimate,
		EnemyUltimate,
		DamageReceived,
		CriticalReceived,
		CriticalDealt,
		SelfDeath,
		AllyDeath,
		EnemyDeath,
		KillingBlow,
		AllAttacks,
		AllAttacksReceived,
		kNumSkillTriggers,
	}
}
