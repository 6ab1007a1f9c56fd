/*
 * Base effect applied by a skill to a target hero. OnInit stores the battle context, registers the
 * effector with the target unless the skill is a base attack, and loads the owner's expedition
 * items for this effector id. OnStart sets the countdown from the item-adjusted duration. OnUpdate
 * then runs it down each frame until IsComplete is set, which can also happen through
 * SetIsComplete, OnCancel or OnTargetHeroDied. Stat getters let heroes read buffs and drains,
 * adding item bonuses where they apply.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Logger;

using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle.Skills;

using BrataRen.MergeKingdom.Data;
using BrataRen.Framework.SceneAttach;

namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class Effector : IComparable<string>, IDisposable
    {
        // KEEP IN SYNC WITH EXPTEDITION ITEM EFFECT
        public const string EXPEDITION_ITEM_DAMAGE_PERC = "damagePercDamage";
        public const string EXPEDITION_ITEM_SELF_DAMAGE_HP_PERC = "hpPercDamage";
        public const string EXPEDITION_ITEM_ENEMY_DAMAGE_HP_PERC = "enemyPercHPDamage";
        public const string EXPEDITION_ITEM_HP_HEAL = "hpPercHeal";
        public const string EXPEDITION_ITEM_GLOBAL_DAMAGE = "globalDamageModPerc";
        public const string EXPEDITION_ITEM_GLOBAL_DAMAGE_FLAT = "globalDamageModFlat";
        public const string EXPEDITION_ITEM_HP_HEAL_FLAT = "globalHealModFlat";

        public EffectorData effectorData { get; private set; }
        public HeroController ownerHero { get; private set; }
        public Skill ownerSkill { get; private set; }
        public float endTime { get; private set; }
        public bool IsComplete { get; private set; }
        public bool IsSkillComplete { get; set; }
        protected HeroController currTarget;

        protected OldBattleFXController battleFxController;
        protected OldBattleController battleController;
        protected bool hasStarted;
        protected int stackCount;

        /// <summary>
        /// Value returned by GetEffectorStackModifier; it starts at 1, so by default it does not
        /// change damage.
        /// </summary>
        private float effectorMultiplier = 1f;
        readonly List<UnityEngine.GameObject> currEffects = new List<UnityEngine.GameObject>();
        readonly Dictionary<string, float> parameterModifiers = new Dictionary<string, float>();
        /// <summary>
        /// Filled once in OnInit and returned by GetAllValidExpeditionItems for every bonus lookup.
        /// </summary>
        protected List<ExpeditionItem> appliedExpeditionItems = new List<ExpeditionItem>();

        public virtual void OnInit(EffectorData effectorData, OldBattleFXController battleFxController, OldBattleController battleController, HeroController ownerHero, Skill ownerSkill, HeroController target)
        {
            this.effectorData = effectorData;
            this.battleFxController = battleFxController;
            this.battleController = battleController;
            this.ownerHero = ownerHero;
            this.ownerSkill = ownerSkill;
            this.currTarget = target;
            if (!ownerSkill.IsBaseAttack())
            {
                // The second argument tells the target whether owner and target are on the same
                // battle side.
                currTarget.AddEffector(this, ownerHero.BattleSide == target.BattleSide);
            }

            appliedExpeditionItems.AddRange(ownerHero.GetAllExpeditionItemsForEffectorId(effectorData.id));
        }

        public void Dispose()
        {

        }

        public List<ExpeditionItem> GetAllValidExpeditionItems()
        {
            return appliedExpeditionItems;
        }

        public virtual void OnAwake()
        {
            IsComplete = false;
        }
        public virtual void OnEnter()
        {

        }

        protected void RemoveEffectorsFromTargets()
        {
            currTarget.RemoveEffector(this);
        }

        public virtual void OnStart()
        {
            endTime = GetModifiedDuration();
            AddEffectorsToTargets();
            hasStarted = true;
        }


        /// <summary>
        /// Does nothing until OnStart has run. A modified duration of 0 or less skips the
        /// countdown, so such an effector stays active until something else completes it. Example:
        /// duration 3 plus an item bonus of 1 gives a 4-second countdown.
        /// </summary>
        public virtual void OnUpdate()
        {
            if (hasStarted == false)
            {
                return;
            }


            if (!IsComplete && GetModifiedDuration() > 0)
            {
                endTime -= UnityEngine.Time.deltaTime;
                if (endTime < 0)
                {
                    IsComplete = true;
                    GGLogger.GetLogWriter("Global").Info("Effect is complete: " + effectorData.id);
                }
            }
        }

        public virtual void OnEnd()
        {

        }
        public virtual void OnCancel()
        {
            // Unregisters from the target and completes immediately, without calling OnEnd.
            currEffects.Clear();
            RemoveEffectorsFromTargets();
            IsComplete = true;

        }
        public void OnTargetHeroDied()
        {
            IsComplete = true;
            GGLogger.GetLogWriter("Global").Info("Target hero died, effect is complete: " + effectorData.id);
        }

        // The effector's duration with the owner's duration modifier
        protected float GetModifiedDuration()
        {
            return effectorData.duration + EffectorHelpers.GetModValueForParameter(ownerHero, this, "duration");
        }

        /// <summary>
        /// Zeroing endTime together with the flag lets one-shot effectors end on their first frame.
        /// </summary>
        protected void SetIsComplete()
        {
            endTime = 0;
            IsComplete = true;
        }

        public int CompareTo(string otherId)
        {
            // Compares the data id with a plain id string using string.CompareTo, which is
            // culture-sensitive.
            return effectorData.id.CompareTo(otherId);

        }

        public virtual HeroController GetAffected()
        {
            return currTarget;
        }

        protected void AddEffectorsToTargets()
        {
            if (currTarget != null)
            {
            }
        }

        public virtual void AddEffectorMultiplier(EffectorData effectorData)
        {
        }

        public virtual void AddEffectorAddition(HeroController ownerHero, EffectorData otherEffector)
        {

        }

        public virtual float GetEffectorTimeNormalized()
        {
            // Fraction of the duration left. Example: 2 seconds left of 4 gives 0.5.
            return endTime / GetModifiedDuration();
        }
        public virtual void ShowEffectorPopupTextOnTarget(float delay)
        {
            SceneAttachment.AttachCoroutine(ShowEffectorPopupTextOnTargetInternal(delay));
        }

        System.Collections.IEnumerator ShowEffectorPopupTextOnTargetInternal(float delay)
        {
            yield return new UnityEngine.WaitForSeconds(delay);
        }

        public float GetBaseAttackDamageBuff()
        {
            return (effectorData.basicAttackDamageBuff);
        }

        public float GetBaseAttackSpeedBuff(ref float modAmount)
        {
            // The ref parameter receives the item bonus so the caller can display it separately.
            modAmount = EffectorHelpers.GetModValueForParameter(ownerHero, this, "basicAttackSpeedBuff");
            return (effectorData.basicAttackSpeedBuff + modAmount);
        }

        public float GetHealthDrain(ref float modAmount)
        {
            modAmount = EffectorHelpers.GetModValueForParameter(ownerHero, this, "healthDrainPerc");
            return (effectorData.healthDrainPerc + modAmount);
        }

        public float GetEffectorStackModifier()
        {
            return (effectorMultiplier);
        }

        public float GetDamageModifier()
        {
            return effectorData.damageModifierPerc;
        }
        public virtual float GetShieldDamageMod(float damage)
        {
            return 1f;
        }
        public virtual float GetShieldPower() { return 0f; }
        public virtual float GetMaxShieldPower() { return 0f; }
        public int GetCurrStackCount()
        {
            return stackCount;
        }
    }
}
