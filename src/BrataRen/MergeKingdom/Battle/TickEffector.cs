/*
 * Effector that acts in discrete ticks instead of a plain countdown. OnStart,
 * AddEffectorMultiplier and AddEffectorAddition all rebuild the tick count from the modified
 * duration. OnUpdate calls OnTick each time a tick interval elapses, then completes and calls
 * OnEnd when no ticks remain. Subclasses override OnTick and call the base to notify the owner.
 */
using UnityEngine;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Battle.Skills;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Battle.Effectors;

namespace BrataRen.MergeKingdom.Battle
{
    public class TickEffector : Effector
    {
        protected float currentRemaining = 0;
        protected int numTicksRemaining = 0;
        protected int totalTicks = 0;



        public override void OnStart()
        {
            base.OnStart();
            CalculateEffectorParams();
        }

        /// <summary>
        /// Does not call the base countdown; completion depends only on the tick count. If the
        /// duration is shorter than one tick, the count is 0 and the effector ends on its first
        /// update without ticking.
        /// </summary>
        public override void OnUpdate()
        {
            if (IsComplete)
                return;

            currentRemaining -= Time.deltaTime;

            if (currentRemaining < 0)
            {
                OnTick();
                // Resets to a full interval instead of carrying over the overshoot.
                currentRemaining = effectorData.tickTime;
                numTicksRemaining--;
            }

            if (numTicksRemaining <= 0)
            {
                SetIsComplete();
                OnEnd();
            }

        }

        protected virtual void OnTick()
        {
            ownerHero.OnHeroEffectorTick(this);
        }

        public override float GetEffectorTimeNormalized()
        {
            // Example: 3 ticks left of 5 gives 0.6.
            return (float)numTicksRemaining / (float)totalTicks;
        }

        public override void AddEffectorMultiplier(EffectorData effectorData)
        {
            base.AddEffectorMultiplier(effectorData);
            CalculateEffectorParams();
        }

        public override void AddEffectorAddition(HeroController ownerHero, EffectorData otherEffector)
        {
            base.AddEffectorAddition(ownerHero, otherEffector);
            CalculateEffectorParams();
        }

        protected virtual void CalculateEffectorParams()
        {
            currentRemaining = effectorData.tickTime;
            // Floor division drops partial ticks. Example: duration 5.5 with tickTime 1 gives 5
            // ticks, the first one a full tickTime after start.
            numTicksRemaining = Mathf.FloorToInt(GetModifiedDuration() / effectorData.tickTime);
            totalTicks = numTicksRemaining;
        }


    }
}
