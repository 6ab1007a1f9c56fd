/*
 * Keeps the hero's "Victory" animation flag on for as long as this state is active. The flag is
 * set on entry and cleared on exit, and skills are never allowed.
 */
using BrataRen.MergeKingdom.Battle;
using UnityEngine;

namespace BrataRen.MergeKingdom.States
{
	public class OldBattleHeroVictory : State
	{
		public OldBattleHeroVictory()
		{
			
		}
		
		public override void OnEnter()
		{
			owner.heroController.heroController.SetAnimationBool("Victory",true);
		}

		public override void OnUpdate()
		{
			
		}

		public override void OnExit()
		{
			owner.heroController.heroController.SetAnimationBool("Victory",false);
		}

		public override bool CanTriggerSkill()
		{
			return false;
		}
	}
}
