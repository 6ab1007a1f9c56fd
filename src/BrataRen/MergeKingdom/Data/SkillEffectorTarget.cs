/*
 * Effector target selectors; INHERIT_PARENT is 0 and the default.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum SkillEffectorTarget
	{
		INHERIT_PARENT = 0,
		SELF = 1,
		AUTO_ATTACK_TARGET = 2,
	}
}
