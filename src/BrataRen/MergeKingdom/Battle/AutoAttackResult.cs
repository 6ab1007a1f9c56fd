/*
 * Three auto attack outcomes, valued Miss 0, Hit 1 and CriticalHit 2.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum AutoAttackResult
	{
		Miss,
		Hit,
		CriticalHit,
	}
}
