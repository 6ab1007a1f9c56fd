/*
 * Moves a battle hero to its target slot, taking the movement time from the game config and using
 * quadratic ease-in-out, with the "Move" animation flag set meanwhile. The completion callback
 * marks the state complete, switches the hero to "BattleHeroIdle" and clears "Move". It reports
 * itself as blocking and never lets a skill trigger.
 */
using BrataRen.MergeKingdom.Battle;
using UnityEngine;

namespace BrataRen.MergeKingdom.States
{
	public class OldBattleHeroMoveToSlot : State
	{
		public const string BATTLE_HERO_MOVE_TO_SLOT = "BattleHeroMoveToSlot";
		private HeroController heroController;

		public OldBattleHeroMoveToSlot()
		{
			
		}
		
		public override void OnEnter()
		{
			this.isComplete = false;
			this.owner.heroController.heroController.SetAnimationBool("Move",true);
			heroController = this.owner.heroController.heroController;
			var targetSlot = heroController.TargetSlot;
			
			// The distance is only written to the log, because the move lasts the configured time
			// however far the slot is.
			var distance = Vector3.Distance(targetSlot.transform.position,heroController.Transform.position);
			var time = this.dataProvider.GetGameConfig().battleCharMovementTime;
			
			Debug.Log($"Combatant: {heroController.HeroEntity.gameObject.id} target slot: {heroController.TargetSlot.slotNum} distance: {distance} total time: {time}");
			this.heroController.HeroEntity.MoveToPosition(targetSlot.transform.position, time, Easing.Functions.QuadraticEaseInOut,
				() =>
				{
					// If the hero is dead when the move ends, it stays incomplete and keeps its
					// current state.
					if (this.heroController.HeroState == "BattleHeroDead") return;
					this.isComplete = true;
					this.heroController.heroStateMachine.SetState("BattleHeroIdle");
					this.owner.heroController.heroController.SetAnimationBool("Move",false);
				});
		}

		public override void OnUpdate()
		{
			
		}

		public override void OnExit()
		{
			this.isComplete = false;
		}

		public override bool IsBlockingState()
		{
			return true;
		}

		public override bool CanTriggerSkill()
		{
			return false;
		}
	}
}
