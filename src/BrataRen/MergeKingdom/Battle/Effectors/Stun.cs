/*
 * Stops the target when it starts: clears its attack, move and victory animation flags, sets the
 * stunned state, fires the cancel trigger and cancels its current skill. A dead target is left
 * untouched. OnEnd puts a living target back to idle.
 */
namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class Stun : Effector
    {
        public override void OnStart()
        {
            base.OnStart();

            if (currTarget.HeroState == "BattleHeroDead") return;

            currTarget.SetAnimationBool("Attack", false);
            currTarget.SetAnimationBool("Move", false);
            currTarget.SetAnimationBool("Victory", false);
            currTarget.HeroState = "BattleHeroStunned";
            currTarget.PlayAnimationTrigger("Cancel");
            currTarget.CancelSkillExecution();
            currTarget.SetAnimationBool("Attack", false);
        }

        /// <summary>
        /// A dead target keeps its dead state.
        /// </summary>
        public override void OnEnd()
        {
            if (currTarget.HeroState != "BattleHeroDead")
                currTarget.HeroState = "BattleHeroIdle";
            base.OnEnd();
        }

    }
}
