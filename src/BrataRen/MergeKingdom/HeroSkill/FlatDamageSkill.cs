/*
 * Adds the triggering hero's strike power to that side's power total. It shows the skill banner
 * and plays a side-specific effect on the hero. A power-meter effect flies from the banner
 * particle to the battle icon and refreshes the meter when it lands. Dispose then schedules the
 * banner fade and the callback.
 */
using System;
using BrataRen.Framework.GUI;
using BrataRen.Framework.SceneAttach;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class FlatDamageSkill : HeroSkillTrigger
    {
        public override void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            GramGUIPanelView attackPanelView = gramGUI.GetPanelView("attack_wheel");
            RectTransform battleMeterRectView = attackPanelView.GetView<GramGUIRectView>("battleIcon").rectTransform;
            
            FadeInSkillUI(skillData, 0.4f, 0.4f);
            SetSkillUIData(skillData, selected);
            GameObject particleFx = objectFactory.CreateParticleFX("addPowerMeterFX",
                skillParticleFX.transform.position);
            // The power total is raised synchronously further down, long before this 0.3 second
            // flight ends, so the meter refresh on arrival already shows the new total.
            LeanTween.move(particleFx, battleMeterRectView.transform.position, 0.3f).setOnComplete(() => {
                wheelPanelController.UpdateBattleMeter();
            });
            // The flying effect is hidden 2 seconds after the display time, so it outlives the
            // banner fade and the callback.
            LeanTween.delayedCall(dataProvider.GetGameConfig().skillDisplayTime + 2f, () => {
                particleFx.SetActive(false);
            });

            objectFactory.CreateParticleFX(selected.isOpponent ? "opponentEffectFX" : "playerEffectFX",
                selected.heroImage.transform.position);

            this.callback = callback;

            // For example, a strike power of 50 with playerPower at 200 leaves playerPower at 250.
            if (selected.isOpponent)
                wheelPanelController.opponentPower += dataProvider.GetHeroData(selected.id).strikePower;
            else
                wheelPanelController.playerPower += dataProvider.GetHeroData(selected.id).strikePower;
            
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
