/*
 * Ticking heal effector. On each tick it heals a target that is not dead by CalcHealthIncOverTime
 * and shows the amount with its item bonus. When the ticks run out, OnEnd removes it from the
 * target's effectors.
 */
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle;
using Game.Scripts.Controllers.Battle.BossBattle;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class HealOverTime : TickEffector
    {
        public override void OnEnd()
        {
            base.OnEnd();
            // TickEffector calls OnEnd once the tick count reaches zero, which is when this
            // unregistering happens.
            currTarget.RemoveEffector(this);
        }
        protected override void OnTick()
        {
            if (currTarget.HeroState != "BattleHeroDead")
            {
                float modAmount = 0f;
                int healAmount = EffectorHelpers.CalcHealthIncOverTime(ownerHero, this, ref modAmount);
                currTarget.SetHealth(currTarget.GetHealth() + healAmount);
                EffectorHelpers.DoAddHealthTextPopup(battleFxController, currTarget, healAmount, modAmount);
            }

            base.OnTick();
        }
    }
}
