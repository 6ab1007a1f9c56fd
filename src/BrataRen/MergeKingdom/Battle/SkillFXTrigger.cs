/*
 * Skill effect triggers valued 0 to 3; kNumSkillFX is written by hand as 4 and must be raised with
 * any new trigger.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum SkillFXTrigger
	{
		ActivateSkill = 0,
		ExecuteSkill = 1,
		TargetOfSkill = 2,
		ExecuteRepeat = 3,
		kNumSkillFX = 4,
	}
}
