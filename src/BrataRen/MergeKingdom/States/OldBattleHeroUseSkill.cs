/*
 * A battle hero state whose enter, update and exit all do nothing. It reports that no skill can be
 * triggered while it is active.
 */
using BrataRen.MergeKingdom.Battle;
using UnityEngine;

namespace BrataRen.MergeKingdom.States
{
	public class OldBattleHeroUseSkill : State
	{
		public const string BATTLE_HERO_USE_SKILL = "BattleHeroUseSkill";

		public OldBattleHeroUseSkill()
		{
			
		}

		public override void OnEnter()
		{
			
		}

		public override void OnUpdate()
		{
			
		}

		public override void OnExit()
		{
			
		}

		public override bool CanTriggerSkill()
		{
			return false;
		}
	}
}
