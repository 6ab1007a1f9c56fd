/*
 * Skill states in declaration order from IDLE 0 to ENDED 6; IDLE is the default.
 */
namespace BrataRen.MergeKingdom.Battle.Skills
{
	public enum SkillState
	{
		IDLE,
		AWAKE,
		ACTIVATED,
		EXECUTING,
		TARGETING,
		IDLE_FOR_EFFECTORS,
		ENDED,
	}
}
