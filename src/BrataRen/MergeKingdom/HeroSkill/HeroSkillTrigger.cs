/*
 * Base class for hero skills on the attack wheel. Subclasses implement Trigger to apply an effect
 * and Dispose to finish. The subclasses shown call FadeInSkillUI first, which creates the banner
 * particle stored in skillParticleFX, then SetSkillUIData to write the banner texts. Later helpers
 * such as CreateSkillApplyEffect often start at that particle's position, so they rely on that
 * order. FadeOutSkillUI hides the particle, and subclasses invoke the callback field to report
 * completion. Services are fetched once, in the constructor.
 */
using System;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public abstract class HeroSkillTrigger
    {
        public abstract void Trigger(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback);
        public abstract void Dispose();

        protected Action<HeroSkillTrigger> callback;
        protected DataProvider dataProvider;
        protected ObjectFactory objectFactory;
        protected GramGUI gramGUI;
        protected GameObject skillParticleFX;

        public HeroSkillTrigger()
        {
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
            gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
        }

        /// <summary>
        /// Empty by default, so calling it on a skill that does not override it has no effect.
        /// </summary>
        public virtual void OnActive(WheelAttackPanelController wheelPanelController,
            SegmentUnit selected, HeroSkillData skillData, Action<HeroSkillTrigger> callback)
        {
        }

        /// <summary>
        /// Spawns fxId at fromPos and moves it to toPos over 0.45 seconds. On arrival it refreshes
        /// the battle meter and then runs the optional callback with this skill. The particle is
        /// hidden after the display time plus 2 seconds.
        /// </summary>
        protected void CreateSkillApplyEffect(string fxId, WheelAttackPanelController wheelPanelController, Vector3 toPos, Vector3 fromPos, Action<HeroSkillTrigger> callback = null)
        {
            GameObject particleFx = objectFactory.CreateParticleFX(fxId, fromPos);
            // The completion handler invokes this call's callback argument, which shadows the
            // field of the same name. A null argument means nothing runs after the meter refresh.
            Action<HeroSkillTrigger> tempCallback = callback;
            LeanTween.move(particleFx, toPos, 0.45f).setOnComplete(() => {
                wheelPanelController.UpdateBattleMeter();
                tempCallback?.Invoke(this);
            });
            LeanTween.delayedCall(dataProvider.GetGameConfig().skillDisplayTime + 2f, () => {
                particleFx.SetActive(false);
            });
        }

        protected void FadeInSkillUI(HeroSkillData skillData, float scaleTime, float fadeTime)
        {
            GramGUIPanelView attackPanelView = gramGUI.GetPanelView("attack_wheel");
            RectTransform wheelRectView = attackPanelView.GetView<GramGUIRectView>("innerWheel").rectTransform;
            RectTransform battleMeterRectView = attackPanelView.GetView<GramGUIRectView>("skillFXParent").rectTransform;
            // The result effect spawns at the inner wheel and is then reparented under the skill
            // FX parent, keeping its world position.
            skillParticleFX = objectFactory.CreateParticleFX(skillData.resultFX, wheelRectView.transform.position);
            // Cancels any tweens still attached to the object so they cannot override the new
            // scale.
            LeanTween.cancel(skillParticleFX);
            skillParticleFX.transform.SetParent(battleMeterRectView.transform, true);
            // Starts at zero scale and pops to full size with an overshooting ease over scaleTime.
            skillParticleFX.transform.localScale = Vector3.zero;
            LeanTween.scale(skillParticleFX, Vector3.one, scaleTime).setEaseOutBack();
            // The effect object must carry a CanvasGroup. Its alpha runs from 0 to 1 over
            // fadeTime.
            CanvasGroup canvasGroup = skillParticleFX.GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
            LeanTween.value(0f, 1f, fadeTime).setOnUpdate((float value) => {
                canvasGroup.alpha = value;
            });
        }

        protected void SetSkillUIData(HeroSkillData skillData, SegmentUnit selected)
        {
            // These three values drive the banner text, icon and power readout. Some skills
            // overwrite them later, for example with the block text or a computed power.
            UIDataContext.instance.SetValue("game.ui.skill.displayName", skillData.displayName);
            // The opponent or player icon path is chosen by which side the selected unit is on.
            UIDataContext.instance.SetValue("game.ui.skill.icon", selected.isOpponent ? skillData.iconPathOpponent : skillData.iconPathPlayer);
            UIDataContext.instance.SetValue("game.ui.skill.power", skillData.value);
        }

        protected void FadeOutSkillUI()
        {
            // Does nothing if FadeInSkillUI never ran on this instance, as when StunSkill finds no
            // target.
            if (skillParticleFX != null)
            {
                // Stops the pop-in before fading. Alpha is forced to 1, then falls to 0 over 0.5
                // seconds, and the object is deactivated when the fade ends.
                LeanTween.cancel(skillParticleFX);
                CanvasGroup canvasGroup = skillParticleFX.GetComponent<CanvasGroup>();
                canvasGroup.alpha = 1f;
                LeanTween.value(1f, 0f, 0.5f).setOnUpdate((float value) => {
                    canvasGroup.alpha = value;
                }).setOnComplete(() => {
                    skillParticleFX.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Hides the banner particle immediately, with no fade.
        /// </summary>
        public void OnWheelTurnEnd()
        {
            if (skillParticleFX != null) 
                skillParticleFX.SetActive(false);
        }
    }
}
