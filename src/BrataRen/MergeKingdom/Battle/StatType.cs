/*
 * Stat kinds with explicit values: None is 0 and therefore the default for an unset field, then
 * MaxHP 1 through ShieldBonus 19 without gaps, so moving lines does not change stored numbers.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum StatType
	{
		None = 0,
		MaxHP = 1,
		CurrentHealth = 2,
		EnergyLimit = 3,
		CurrentEnergy = 4,
		BaseAttack = 5,
		SkillDamage = 6,
		CriticalChance = 7,
		CriticalBonus = 8,
		Hit = 9,
		AttackSpeed = 10,
		AttackRange = 11,
		MovementSpeed = 12,
		Armour = 13,
		Block = 14,
		ArmourIgnore = 15,
		ControlImmune = 16,
		ReduceDamage = 17,
		LifeSteal = 18,
		ShieldBonus = 19,
	}
}
