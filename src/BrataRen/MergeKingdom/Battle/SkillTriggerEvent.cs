/*
 * Skill trigger event kinds, implicitly numbered Spawn 0 to Status 10.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum SkillTriggerEvent
	{
		Spawn,
		AutoAttack,
		Ultimate,
		UltimateTarget,
		Damage,
		Critical,
		Block,
		Death,
		KillingBlow,
		Health,
		Status,
	}
}
