/*
 * Battle skill kinds: auto attack, ultimate and four passive colours, valued 0 to 5.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum BattleSkillType
	{
		AutoAttack,
		Ultimate,
		PassiveGreen,
		PassiveBlue,
		PassivePurple,
		PassiveOrange,
		/// <summary>
		/// kNumSkillTypes equals 6, the number of real members, and keeps that meaning only while
		/// it is last.
		/// </summary>
		kNumSkillTypes,
	}
}
