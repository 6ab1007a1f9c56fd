/*
 * One-shot damage effector. When it starts, it computes the total damage against the current
 * target and scales it by the target's shield modifier. It then subtracts that damage from the
 * target's health, shows a popup and heals the owner by any life steal. Afterwards it turns off
 * the owner's attack animation and marks itself complete, even when there is no target.
 */
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle;
using Game.Scripts.Controllers.Battle.BossBattle;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class Damage : Effector
    {

        public override void OnStart()
        {
            base.OnStart();
            DoDamage();
        }

        void DoDamage()
        {
            if (currTarget != null)
            {
                float modAmount = 0f;

                float damage = EffectorHelpers.CalcTotalDamage(ownerHero, ownerSkill, this, currTarget, ref modAmount);
                float shieldDamageMod = currTarget.GetAllShieldDamageModifiers(damage);
                // Example: a shield modifier of 0.6 turns 50 damage into 20.
                damage = (1 - shieldDamageMod) * damage;
                
                // If the scaled damage is not positive, the target's health is left unchanged, no
                // popup is shown and no life steal happens.
                if (damage > 0f)
                {

                    currTarget.SetHealth(currTarget.GetHealth() - damage);
                    EffectorHelpers.DoDamageTextPopup(battleFxController, currTarget, (int)damage, modAmount);

                    // modAmount is reused here: the life-steal lookup overwrites the damage bonus,
                    // so the heal popup shows the drain bonus instead.
                    float lifeStealAmount = damage * EffectorHelpers.CalcLifeStealHealth(ownerHero, ownerSkill, this, currTarget, ref modAmount);
                    if (lifeStealAmount > 0f)
                    {
                        ownerHero.SetHealth(ownerHero.GetHealth() + lifeStealAmount);
                        EffectorHelpers.DoAddHealthTextPopup(battleFxController, ownerHero, lifeStealAmount, modAmount);
                    }
                }

            }
            ownerHero.SetAnimationBool("Attack", false);
            SetIsComplete();
        }
    }
}
