/*
 * Damage kinds: Physical 0 and Magical 1.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum DamageType
	{
		Physical = 0,
		Magical = 1,
	}
}
