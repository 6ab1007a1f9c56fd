/*
 * Adds a percentage of the whole side's strike power to that side's total. If the opposing side is
 * shielded, the shot only breaks the shield instead. It runs as a scene-attached coroutine. After
 * showing the banner, it fires one shot from each ally into the selected hero, half a second
 * apart. It then resolves the shield check and finally schedules the fade and callback through
 * Dispose.
 */
using System;
using System.Collections;
using BrataRen.Framework.GUI;
using BrataRen.Framework.SceneAttach;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class PercDamageSkill : HeroSkillTrigger
    {
        public override void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            // Stored before the coroutine starts, because Dispose at the end of the coroutine
            // reads this field.
            this.callback = callback;
            SceneAttachment.AttachCoroutine(DoPowerUp(wheelPanelController, selected, skillData));
        }
        
        /// <summary>
        /// Rewrites the banner to show the block text, the side's icon and the skill value.
        /// </summary>
        public void OnPowerShotBlocked(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            //that shot would've killed me!
            UIDataContext.instance.SetValue("game.ui.skill.displayName", "BLOCKED!");
            UIDataContext.instance.SetValue("game.ui.skill.icon", selected.isOpponent ? skillData.iconPathOpponent : skillData.iconPathPlayer);
            UIDataContext.instance.SetValue("game.ui.skill.power", skillData.value);
        }

        private IEnumerator DoPowerUp(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData)
        {
            FadeInSkillUI(skillData, 0.4f, 0.4f);
            SetSkillUIData(skillData, selected);
            var allies = wheelPanelController.GetAllSegments(selected.isOpponent);
            // Walks the side's segments from last to first and skips the selected unit. With four
            // units on the side there are three shots and 1.5 seconds of waiting.
            for (var i = allies.Count - 1; i >= 0; i--)
            {
                SegmentUnit ally = allies[i];
                if (ally == selected) continue;
                CreateSkillApplyEffect("powerShotShotFX", wheelPanelController, selected.heroImage.transform.position, ally.heroImage.transform.position, (_) => {
                    objectFactory.CreateParticleFX("powerShotHitFX", selected.heroImage.transform.position);
                });
                yield return new WaitForSeconds(0.5f);
            }

            // On this branch no power is added. The shield flags, the side's icon and the block
            // text change only when the flying effect lands, 0.45 seconds later.
            if (wheelPanelController.AreAnySegmentsShielded(!selected.isOpponent))
            {
                //Flyout FX on other shield icon!
                //the wall is dissapppearing on the opponent too
                CreateSkillApplyEffect("addPowerMeterFX", wheelPanelController, wheelPanelController.GetSkillIconPos(!selected.isOpponent),
                    skillParticleFX.transform.position, (_) => {
                    wheelPanelController.SetAllShielded(!selected.isOpponent, false);
                    wheelPanelController.SetSkillIconActiveOnPlayer(!selected.isOpponent, false);
                    OnPowerShotBlocked(wheelPanelController, selected, skillData, callback);
                });
            }
            else
            {
                // Sums the skill value as a percentage of each strike power on the selected side,
                // including the selected unit. With value 20 and strike powers 50, 30 and 45, the
                // sum is 10 + 6 + 9 = 25.
                float powerUpValue = 0;
                foreach (SegmentUnit segmentUnit in wheelPanelController.segmentUnits)
                {
                    // Units on the opposing side contribute nothing.
                    if (segmentUnit.isOpponent != selected.isOpponent) continue;
                    powerUpValue += skillData.value / 100f * dataProvider.GetHeroData(segmentUnit.id).strikePower;
                }

                // The cast truncates toward zero, so 25.8 becomes 25. The banner power then shows
                // this total instead of the raw percentage.
                powerUpValue = (int)powerUpValue;
                UIDataContext.instance.SetValue("game.ui.skill.power", powerUpValue);
                if (selected.isOpponent)
                    wheelPanelController.opponentPower += powerUpValue;
                else
                    wheelPanelController.playerPower += powerUpValue;

                GramGUIPanelView attackPanelView = gramGUI.GetPanelView("attack_wheel");
                RectTransform battleMeterRectView = attackPanelView.GetView<GramGUIRectView>("battleIcon").rectTransform;
            
                // The meter refresh when this effect lands shows the total that was already raised
                // above.
                CreateSkillApplyEffect("addPowerMeterFX", wheelPanelController, battleMeterRectView.transform.position,
                    selected.heroImage.transform.position);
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
