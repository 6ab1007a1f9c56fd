/*
 * Animation event kinds for battle, with None as 0 and so the default.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum AnimationEventType
	{
		None,
		Execute,
		BaseAttackTargetEffect,
		TargetEffect,
		HeroDied,
		SkillEnd,
	}
}
