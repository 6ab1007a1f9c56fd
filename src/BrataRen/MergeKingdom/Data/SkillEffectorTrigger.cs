/*
 * Effector triggers; NONE is 0 and the default.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum SkillEffectorTrigger
	{
		NONE = 0,
		HERO_INIT = 1,
		ULTIMATE = 2,
		AUTO_ATTACK = 3,
	}
}
