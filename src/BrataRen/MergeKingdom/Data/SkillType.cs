/*
 * Skill kinds: BASE 0 and SPECIAL 1.
 */
namespace BrataRen.MergeKingdom.Data
{
	public enum SkillType
	{
		BASE = 0,
		SPECIAL = 1,
	}
}
