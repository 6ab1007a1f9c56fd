/*
 * Grows the triggering unit's wheel segment by the skill value. It shows the skill banner and
 * flies an effect to that side's skill icon. It then adds the value and has the wheel panel
 * recompute and redraw segments. Dispose fades the banner and reports completion after the
 * configured display time.
 */
using System;
using BrataRen.Framework.GUI;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class AddSegmentSizeSkill : HeroSkillTrigger
    {
        public override void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            FadeInSkillUI(skillData, 0.4f, 0.4f);
            SetSkillUIData(skillData, selected);
            CreateSkillApplyEffect("addPowerMeterFX", wheelPanelController, wheelPanelController.GetSkillIconPos(selected.isOpponent), skillParticleFX.transform.position);
            this.callback = callback;
            // For example, a segment value of 10 with a skill value of 5 becomes 15 before the
            // recalculation below.
            selected.segmentValue += skillData.value;
            wheelPanelController.RecalculateSegments();
            wheelPanelController.UpdateDividersPositionAndSegmentColor();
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
