/*
 * Effector stacking modes, plus an empty marker attribute allowed only on classes and not
 * inherited.
 */
using System;
using UnityEngine;

namespace BrataRen.MergeKingdom.Data
{
    public enum EffectorStackType { NONE, MULTIPLIER, NEW_INSTANCE, ADDITION, REPLACE }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class EffectorParameter : Attribute
    {}
}
