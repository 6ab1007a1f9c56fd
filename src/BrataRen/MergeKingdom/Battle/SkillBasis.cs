/*
 * Skill bases: None is 0 and the default, and the bases run from 1 to 7.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum SkillBasis
	{
		None = 0,
		SelfMaxHP = 1,
		TargetMaxHP = 2,
		AutoDamage = 3,
		CritDamage = 4,
		SkillDamage = 5,
		ActualDamage = 6,
		MaxEnergy = 7,
	}
}
