/*
 * Set-size variant that shrinks the largest segment on the opposing side to the configured
 * minimum. It fires a shot from the banner to that hero, plays a hit effect on arrival, and
 * recomputes the wheel 0.3 seconds later.
 */
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class ShrinkMaxSizeSegmentSkill : SetSegmentSizeSkill
    {
        protected override void SetSegmentSize(WheelAttackPanelController wheelAttackPanelController,
            SegmentUnit selected, HeroSkillData skillData)
        {
            SegmentUnit segment = wheelAttackPanelController.GetLargestSegmentUnit(!selected.isOpponent);
            // When no segment is returned, nothing changes here, but the base Trigger still shows
            // the banner and reports completion.
            if (segment != null)
            {
                segment.segmentValue = dataProvider.GetGameConfig().minWheelSegmentSize;
                CreateSkillApplyEffect("shrinkShotFX", wheelAttackPanelController, segment.heroImage.transform.position, skillParticleFX.transform.position, (_) => {
                    objectFactory.CreateParticleFX("shrinkHitFX", segment.heroImage.transform.position);
                });

                LeanTween.delayedCall(0.3f, () => {
                    wheelAttackPanelController.RecalculateSegments();
                    wheelAttackPanelController.UpdateDividersPositionAndSegmentColor();
                });
            }
        }
    }
}
