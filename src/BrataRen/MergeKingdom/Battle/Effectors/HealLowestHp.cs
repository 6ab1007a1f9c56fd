/*
 * One-shot heal of the current target. When it starts and the target is not dead, it heals by
 * CalcHealthIncOverTime, which is based on the owner's MaxHealth. It then shows a green popup and
 * completes whether or not it healed.
 */
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Controllers;
using Game.Scripts.Controllers.Battle.BossBattle;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class HealLowestHp : Effector
    {
        public override void OnStart()
        {
            base.OnStart();
            Heal();
        }

        void Heal()
        {
            if (currTarget.HeroState != "BattleHeroDead")
            {
                float modAmount = 0f;
                // The bonus written to modAmount is not shown here; the popup prints only the
                // rounded heal.
                int healAmount = EffectorHelpers.CalcHealthIncOverTime(ownerHero, this, ref modAmount);
                currTarget.SetHealth(currTarget.GetHealth() + healAmount);
                battleFxController.CreateFloatingTextObject("-1", currTarget.UniqueId,
                    currTarget.heroOVC.contextAnchor.position, string.Format("+{0} HP", healAmount), Color.green,
                    1f, 1f, "battleFloatingTextAnimated");
            }
            SetIsComplete();
        }
    }
}
