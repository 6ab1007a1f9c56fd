/*
 * Holds the state of one wheel segment: its value, wheel shares, side, scene objects for divider,
 * hero image and status icon, and flags such as stun and shield. The constructor sets only the
 * identifiers, value and side, so the other fields keep their defaults until assigned.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    public class SegmentUnit
    {
        public long uniqueId;
        public string id;
        public float segmentValue, wheelPerc, cummulatedWheelPerc;
        public bool isOpponent;

        public GameObject divider;
        public GameObject heroImage;
        public GameObject skillIcon;
        public CombatSkillIconController skillIconEffect;
        public int numAttacksNextSpin;
        public bool isStunned, isShielded;
        
        public SegmentUnit(long uniqueId, string id, float segmentValue, bool isOpponent)
        {
            this.uniqueId = uniqueId;
            this.id = id;
            this.segmentValue = segmentValue;
            this.isOpponent = isOpponent;
        }
    }
}
