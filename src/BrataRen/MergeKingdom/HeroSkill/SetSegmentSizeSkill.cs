/*
 * Sets the triggering unit's segment value and serves as the base for other size skills. Trigger
 * shows the banner, stores the callback and calls the overridable SetSegmentSize. Dispose then
 * schedules the fade and the callback after the display time.
 */
using System;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class SetSegmentSizeSkill : HeroSkillTrigger
    {
        public override void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            FadeInSkillUI(skillData, 0.4f, 0.4f);
            SetSkillUIData(skillData, selected);
            this.callback = callback;
            SetSegmentSize(wheelPanelController, selected, skillData);
            Dispose();
        }
        public override void Dispose()
        {
            LeanTween.delayedCall(dataProvider.GetGameConfig().skillDisplayTime, () => {
                FadeOutSkillUI();
                callback.Invoke(this);
            });
        }

        /// <summary>
        /// By default the skill value is written directly, so a value of 25 makes the segment 25
        /// whatever its old size.
        /// </summary>
        protected virtual void SetSegmentSize(WheelAttackPanelController wheelAttackPanelController,
            SegmentUnit selected, HeroSkillData skillData)
        {
            selected.segmentValue = skillData.value;
        }
    }
}
