/*
 * Ticking shield that absorbs damage. OnStart sizes the shield from the owner's MaxHealth, keeps
 * that as the maximum and shows the target's shield slider. Ticks drain it by a percentage of the
 * maximum. GetShieldDamageMod either takes part of an incoming hit or breaks the shield and
 * completes it. OnEnd hides the slider again.
 */
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using Game.Scripts.Controllers.Battle.ExpeditionItems;
using Game.Scripts.Controllers.Battle.BossBattle;
using UnityEngine;

namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class Shield : TickEffector
    {
        float maxShieldValue = 0f;
        float shieldValue = 0f;

        public override void OnStart()
        {
            base.OnStart();
            // Example: MaxHealth 1000 with hpPercHeal 20 gives a shield of 200.
            shieldValue = (ownerHero.MaxHealth * (effectorData.hpPercHeal + EffectorHelpers.GetModValueForParameter(ownerHero, this, Effector.EXPEDITION_ITEM_HP_HEAL)) / 100);
            maxShieldValue = shieldValue;
            OldBattleContextUIController ctxUiController = battleController.contextUIController.GetContextUI<OldBattleContextUIController>(currTarget.Transform);
            if (ctxUiController != null)
            {
                ctxUiController.SetShieldSliderActive(true);
            }
            ownerHero.OnHeroEffectorTick(this);
        }

        protected override void OnTick()
        {
            if (effectorData.shieldLossPerSecPerc > 0f)
            {
                // The loss is a percentage of the maximum shield, not the current value. Example:
                // 5 percent of 200 removes 10 per tick.
                ReduceShieldValueBy(maxShieldValue, effectorData.shieldLossPerSecPerc + EffectorHelpers.GetModValueForParameter(ownerHero, this, "shieldLossPerSecPerc"));
            }
            base.OnTick();
        }

        void ReduceShieldValueBy(float damage, float perc)
        {
            shieldValue -= (damage * (perc / 100));
            ownerHero.OnHeroEffectorTick(this);
        }

        /// <summary>
        /// If the hit fits within the remaining shield, the shield loses damage times
        /// shieldDamageMod percent and the fraction is returned. Example: 50 damage, a 200 shield
        /// and a mod of 60 cost 30 shield and return 0.6. A larger hit empties the shield,
        /// completes the effector and returns 1.
        /// </summary>
        public override float GetShieldDamageMod(float damage)
        {
            if (damage <= shieldValue)
            {
                float modAmount = EffectorHelpers.GetModValueForParameter(ownerHero, this, "shieldDamageMod");
                shieldValue -= (damage * (effectorData.shieldDamageMod + modAmount) / 100);
                ownerHero.OnHeroEffectorTick(this);
                return (effectorData.shieldDamageMod + modAmount) / 100;
            }
            else
            {
                shieldValue = 0;
                SetIsComplete();
                return 1f;
            }
        }

        /// <summary>
        /// Leaving this empty skips TickEffector's recalculation, so an addition does not reset the
        /// shield's tick schedule.
        /// </summary>
        public override void AddEffectorAddition(HeroController ownerHero, EffectorData otherEffector)
        {

        }

        public override float GetShieldPower()
        {
            return shieldValue;
        }

        public override float GetMaxShieldPower()
        {
            return maxShieldValue;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            OldBattleContextUIController ctxUiController = battleController.contextUIController.GetContextUI<OldBattleContextUIController>(currTarget.Transform);
            if (ctxUiController != null)
            {
                ctxUiController.SetShieldSliderActive(false);
            }
        }
    }
}
