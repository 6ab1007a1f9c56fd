/*
 * Effector kinds; NONE is 0 and the default, and the others take 1 to 4.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum SkillEffectorType
	{
		NONE = 0,
		STAT_ENHACMENT = 1,
		POISON = 2,
		SILENCE = 3,
		STUN = 4,
	}
}
