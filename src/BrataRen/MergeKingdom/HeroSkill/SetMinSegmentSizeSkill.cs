/*
 * Set-size variant that sets the triggering unit's segment to the configured minimum. The banner,
 * fade and callback come from the base Trigger and Dispose.
 */
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public class SetMinSegmentSizeSkill : SetSegmentSizeSkill
    {
        protected override void SetSegmentSize(WheelAttackPanelController wheelAttackPanelController,
            SegmentUnit selected, HeroSkillData skillData)
        {
            selected.segmentValue = dataProvider.GetGameConfig().minWheelSegmentSize;
        }
    }
}
