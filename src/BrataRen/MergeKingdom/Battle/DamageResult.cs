/*
 * Damage outcomes, valued NoDamage 0, SomeDamage 1 and FatalDamage 2.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum DamageResult
	{
		NoDamage,
		SomeDamage,
		FatalDamage,
	}
}
