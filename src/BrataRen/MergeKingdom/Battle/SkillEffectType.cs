/*
 * Skill effect kinds, each with an explicit value from None 0 to EnergySteal 22 without gaps, so
 * moving lines does not change any stored value.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum SkillEffectType
	{
		None = 0,
		Bleed = 1,
		Block = 2,
		Cleanse = 3,
		Damage = 4,
		Enrage = 5,
		HealInstant = 6,
		HealPersistent = 7,
		LifeSteal = 8,
		Poison = 9,
		Rooted = 10,
		Shield = 11,
		Stun = 12,
		Taunt = 13,
		KnockBack = 14,
		Silence = 15,
		Immune = 16,
		ImmuneSpecific = 17,
		Frozen = 18,
		Burning = 19,
		Exhausted = 20,
		Status = 21,
		EnergySteal = 22,
	}
}
