/*
 * Strikes several times in a row, running as a coroutine attached to the scene so the waits can
 * span frames. If any segment on the opposing side is shielded, a strike breaks that shield and
 * adds no power. Otherwise it adds the hero's strike power to its own side. Strikes are half a
 * second apart. After the last one, Dispose schedules the banner fade and the callback.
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
    public class FlurrySkill : HeroSkillTrigger
    {
        private readonly int numAttacks = 3;

        public override void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            // Trigger returns at once. The callback fires only after every strike has run and the
            // display time has then passed.
            SceneAttachment.AttachCoroutine(DoAttack(wheelPanelController, selected, skillData, callback));
        }

        /// <summary>
        /// Rewrites the banner to show the block text, the side's icon and the skill value.
        /// </summary>
        public void OnFlurryBlocked(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            //that shot would've killed me!
            UIDataContext.instance.SetValue("game.ui.skill.displayName", "BLOCKED!");
            UIDataContext.instance.SetValue("game.ui.skill.icon", selected.isOpponent ? skillData.iconPathOpponent : skillData.iconPathPlayer);
            UIDataContext.instance.SetValue("game.ui.skill.power", skillData.value);
        }

        private IEnumerator DoAttack(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
            GramGUIPanelView attackPanelView = gramGUI.GetPanelView("attack_wheel");
            RectTransform battleMeterRectView = attackPanelView.GetView<GramGUIRectView>("battleIcon").rectTransform;
            
            FadeInSkillUI(skillData, 0.4f, 0.4f);
            SetSkillUIData(skillData, selected);
            this.callback = callback;
            // The strike count is the skill value rounded down, so 3.7 gives 3 strikes. A value
            // below 1 skips the loop and goes straight to Dispose.
            int attackCount = Mathf.FloorToInt(skillData.value);
            while (attackCount > 0)
            {
                // The shield is cleared only when the effect lands, 0.45 seconds after launch.
                // That is shorter than the 0.5 second wait below, so the next strike normally
                // finds the shield gone and adds power.
                if (wheelPanelController.AreAnySegmentsShielded(!selected.isOpponent))
                {
                    //the wall is dissappearing
                    CreateSkillApplyEffect("addPowerMeterFX", wheelPanelController, wheelPanelController.GetSkillIconPos(!selected.isOpponent),
                        skillParticleFX.transform.position, (_) => {
                        wheelPanelController.SetAllShielded(!selected.isOpponent, false);
                        wheelPanelController.SetSkillIconActiveOnPlayer(!selected.isOpponent, false);
                        OnFlurryBlocked(wheelPanelController, selected, skillData, callback);
                    });
                }
                else
                {            
                    // Restores the skill name, because an earlier blocked strike may have replaced
                    // it with the block text.
                    UIDataContext.instance.SetValue("game.ui.skill.displayName", skillData.displayName);

                    CreateSkillApplyEffect("addPowerMeterFX", wheelPanelController, battleMeterRectView.transform.position,
                        skillParticleFX.transform.position);

                    objectFactory.CreateParticleFX("flurryFX",
                        selected.heroImage.transform.position);

                    // Each unblocked strike adds the full strike power. With 3 strikes of 40 and
                    // no shield, the side gains 120.
                    if (selected.isOpponent)
                        wheelPanelController.opponentPower += dataProvider.GetHeroData(selected.id).strikePower;
                    else
                        wheelPanelController.playerPower += dataProvider.GetHeroData(selected.id).strikePower;
                }

                // Each iteration waits before counting down, so 3 strikes take 1.5 seconds before
                // Dispose starts its own delay.
                yield return new WaitForSeconds(0.5f);
                attackCount--;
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
