/*
 * Eight effector kinds, from HEAL through ENRAGE, as plain enum values.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Data
{
    public enum EffectorType { HEAL, STUN, DAMAGE, POISON, BLEED, SHIELD, LIFE_STEAL, ENRAGE}
}
