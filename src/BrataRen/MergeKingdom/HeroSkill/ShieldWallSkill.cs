/*
 * Shields every segment on the triggering unit's side and shows the skill icon on that side.
 * OnActive replays the banner with the block text but stores no callback. Dispose clears the
 * callback once used, so its completion is reported only for a Trigger whose callback is still
 * set.
 */
using System;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class ShieldWallSkill : HeroSkillTrigger
    {
        public override void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            FadeInSkillUI(skillData, 0.4f, 0.4f);
            SetSkillUIData(skillData, selected);

            // This reads skillParticleFX, so it must stay after FadeInSkillUI. The effect flies
            // from the banner to this side's skill icon.
            CreateSkillApplyEffect("shieldFX", wheelPanelController, wheelPanelController.GetSkillIconPos(selected.isOpponent),
                skillParticleFX.transform.position);

            this.callback = callback;
            wheelPanelController.SetAllShielded(selected.isOpponent, true);
            wheelPanelController.SetSkillIconActiveOnPlayer(selected.isOpponent, true);
            // The flags and icon are set immediately, without waiting for the effect to land.
            wheelPanelController.SetSkillIconOnPlayer(selected.isOpponent, skillData);
            
            Dispose();
        }

        public override void OnActive(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            // Only the banner is shown here. The shield flags are left as they are, and no
            // callback is stored.
            FadeInSkillUI(skillData, 0.4f, 0.4f);
            //that shot wouldve killed me!
            UIDataContext.instance.SetValue("game.ui.skill.displayName", "BLOCKED!");
            UIDataContext.instance.SetValue("game.ui.skill.icon", selected.isOpponent ? skillData.iconPathOpponent : skillData.iconPathPlayer);
            UIDataContext.instance.SetValue("game.ui.skill.power", skillData.value);
            
            Dispose();
        }
        public override void Dispose()
        {
            LeanTween.delayedCall(dataProvider.GetGameConfig().skillDisplayTime, () => {
                FadeOutSkillUI();
                // The callback is null when it was never set or was already invoked and cleared by
                // an earlier delayed call.
                if (callback != null)
                {
                    //dont invoke if in active state
                    callback.Invoke(this);
                }

                // Clearing after the call means a stored callback fires at most once, even if two
                // delayed calls overlap.
                callback = null;
            });
        }
    }
}
