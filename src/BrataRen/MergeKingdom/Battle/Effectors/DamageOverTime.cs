/*
 * Ticking damage effector. On every tick it deals the full CalcTotalDamage to a target that is not
 * dead, without the shield scaling that Damage applies. It then lets the base tick notify the
 * owner.
 */
using BrataRen.MergeKingdom.Battle.Skills;
using Game.Scripts.Controllers.Battle.BossBattle;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle;

namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class DamageOverTime : TickEffector
    {
        protected override void OnTick()
        {
            if (currTarget.HeroState != "BattleHeroDead")
            {
                float modAmount = 0;
                float damage = EffectorHelpers.CalcTotalDamage(ownerHero, ownerSkill, this, currTarget, ref modAmount);
                currTarget.SetHealth(currTarget.GetHealth() - damage);
                EffectorHelpers.DoDamageTextPopup(battleFxController, currTarget, (int)damage, modAmount);
            }
            // Runs even when the target is dead, so the owner is still notified on each tick.
            base.OnTick();
        }
    }
}
