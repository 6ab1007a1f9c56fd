/*
 * Set-size variant that reshapes the whole side of the triggering unit. The selected unit drops to
 * the configured minimum and every other unit on that side rises to the maximum. Each changed ally
 * gets a shot effect from the selected hero, and a hit effect plays on that ally when the shot
 * arrives.
 */
using System.Collections.Generic;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class BattleSongSkill : SetSegmentSizeSkill
    {
        protected override void SetSegmentSize(WheelAttackPanelController wheelAttackPanelController,
            SegmentUnit selected, HeroSkillData skillData)
        {
            List<SegmentUnit> units = wheelAttackPanelController.GetAllSegments(selected.isOpponent);
            foreach (SegmentUnit segment in units)
            {
                if (segment == selected)
                {
                    segment.segmentValue = dataProvider.GetGameConfig().minWheelSegmentSize;
                    continue;
                }

                segment.segmentValue = dataProvider.GetGameConfig().maxWheelSegmentSize;
                // The shot starts at the selected hero and ends at this ally, so the hit effect
                // spawns on the ally.
                CreateSkillApplyEffect("battleSongShotFX", wheelAttackPanelController, segment.heroImage.transform.position, selected.heroImage.transform.position, (_) => {
                    objectFactory.CreateParticleFX("battleSongHitFX", segment.heroImage.transform.position);
                });
            }

            // Values are already written above, but the wheel is recomputed and redrawn only after
            // 0.3 seconds. The base Trigger calls Dispose right after this method returns.
            LeanTween.delayedCall(0.3f, () => {
                wheelAttackPanelController.RecalculateSegments();
                wheelAttackPanelController.UpdateDividersPositionAndSegmentColor();
            });
        }
    }
}
