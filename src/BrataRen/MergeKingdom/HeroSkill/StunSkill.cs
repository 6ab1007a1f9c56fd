/*
 * Stuns the smallest segment on the opposing side. It marks the unit stunned, shows the stun icon
 * on it, and fires a shot with a hit effect on arrival.
 */
using System;
using BrataRen.Framework.GUI;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class StunSkill : HeroSkillTrigger
    {
        public override void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            // The callback is stored before the target check, so Dispose can report completion
            // even when no target is found. In that case no banner is shown and FadeOutSkillUI
            // finds no particle.
            this.callback = callback;
            
            SegmentUnit segment = wheelPanelController.GetSmallestSegmentUnit(!selected.isOpponent);
            if (segment != null)
            {
                FadeInSkillUI(skillData, 0.4f, 0.4f);
                SetSkillUIData(skillData, selected);
                wheelPanelController.RecalculateSegments();
                segment.isStunned = true;
                segment.skillIconEffect.SetSkillIconActive(true);
                // The sprite comes from the unit's icon list entry for STUN. Without such an
                // entry, the previous sprite stays.
                segment.skillIconEffect.SetSkillEffect(SkillType.STUN);

                CreateSkillApplyEffect("trampleShotFX", wheelPanelController, segment.heroImage.transform.position, skillParticleFX.transform.position, (_) => {
                    objectFactory.CreateParticleFX("trampleHitFX", segment.heroImage.transform.position);
                });
            }
                
            Dispose();
        }

        public override void Dispose()
        {
            LeanTween.delayedCall(dataProvider.GetGameConfig().skillDisplayTime, () => {
                FadeOutSkillUI();
                callback.Invoke(this);
            });
        }
    }
}
