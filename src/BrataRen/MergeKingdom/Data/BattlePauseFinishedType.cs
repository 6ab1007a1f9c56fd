/*
 * Five ways a battle pause can finish, from NONE through SKILL.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Data
{
    public enum BattlePauseFinishedType { NONE , WAIT_FOR_EFFECTORS , ON_TARGET_EFFECT , DURATION , SKILL }
}
