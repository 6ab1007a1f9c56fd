/*
 * Maps each skill type to a fresh skill instance, so every call returns a new object with its own
 * callback and particle state. Any type not listed logs an error and returns null, and the caller
 * must handle that null. Each new instance looks up its services in the base constructor, so the
 * service locator must be ready before the first call.
 */
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.HeroSkill
{
    public static class HeroSkillProvider
    {   
        public static HeroSkillTrigger GetSkill(SkillType type)
        {
            switch (type)
            {
                case SkillType.FLAT_POWER:
                    return new FlatDamageSkill();
                case SkillType.PERC_POWER:
                    return new PercDamageSkill();
                case SkillType.ADD_SEGMENT_SIZE_VALUE:
                    return new AddSegmentSizeSkill();
                case SkillType.SET_SEGMENT_SIZE:
                    return new SetSegmentSizeSkill();
                case SkillType.SET_SEGMENT_SIZE_MAX:
                    return new SetMaxSegmentSizeSkill();
                case SkillType.SET_SEGMENT_SIZE_MIN:
                    return new SetMinSegmentSizeSkill();
                case SkillType.FLURRY:
                    return new FlurrySkill();
                case SkillType.BATTLE_SONG:
                    return new BattleSongSkill();
                case SkillType.SHRINK_MAX_SEGMENT:
                    return new ShrinkMaxSizeSegmentSkill();
                case SkillType.STUN:
                    return new StunSkill();
                case SkillType.SHIELD_WALL:
                    return new ShieldWallSkill();
                // Reached for any skill type without a case above.
                default:
                    Debug.LogError("Could not find skill for type: " + type);
                    return null;
            }
        }
    }
}
