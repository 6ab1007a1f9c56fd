/*
 * On entry the hero's "Victory", "Move" and "Attack" animation flags are turned off and a "Cancel"
 * trigger is played. Entering and leaving the state are both logged, and a skill can never trigger
 * while the hero is in it.
 */
using BrataRen.MergeKingdom.Battle;
using UnityEngine;

namespace BrataRen.MergeKingdom.States
{
	public class OldBattleHeroStunned : State
	{
		public const string BATTLE_HERO_STUNNED = "BattleHeroStunned";

		public OldBattleHeroStunned()
		{
			
		}
		
		public override void OnEnter()
		{
			Debug.Log("HERO_STATE: STUNNED");
			owner.heroController.heroController.SetAnimationBool("Victory",false);
			owner.heroController.heroController.SetAnimationBool("Move",false);
			owner.heroController.heroController.SetAnimationBool("Attack",false);
			owner.heroController.heroController.PlayAnimationTrigger("Cancel");
		}

		public override void OnUpdate()
		{
			
		}

		public override void OnExit()
		{
			Debug.Log("HERO_STATE: EXIT STUNNED");
		}

		public override bool CanTriggerSkill()
		{
			return false;
		}
	}
}
