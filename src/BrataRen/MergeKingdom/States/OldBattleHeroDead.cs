/*
 * The dead state of the older battle flow. Entering it clears the Victory, Move and Attack bools,
 * resets a pending Cancel trigger and sets Dead. HeroController compares state names with
 * BATTLE_HERO_DEAD to ignore later state changes and to skip dead targets.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.States
{
    public class OldBattleHeroDead : State
    {
        public const string BATTLE_HERO_DEAD = "BattleHeroDead";

        public override void OnEnter()
        {
            owner.heroController.heroController.SetAnimationBool("Victory", false);
            owner.heroController.heroController.SetAnimationBool("Move", false);
            owner.heroController.heroController.SetAnimationBool("Attack", false);
            // Keeps a queued Cancel trigger from firing and pulling the hero out of the death
            // pose.
            owner.heroController.heroController.ResetAnimationTrigger("Cancel");
            owner.heroController.heroController.SetAnimationBool("Dead", true);
        }

        public override void OnUpdate()
        {
        }

        public override void OnExit()
        {
        }

        public override bool CanTriggerSkill()
        {
            //We should cancel all skill executions
            return false;
        }
    }
}
