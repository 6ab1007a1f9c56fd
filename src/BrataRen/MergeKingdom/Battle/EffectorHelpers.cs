/*
 * Computes effector battle numbers and shows floating combat text. Every calculation collects
 * expedition-item bonuses through GetModValueForParameter. It sums the values stored under one
 * parameter key across the effector's applied items, and runs each item whose value is positive.
 * CalcTotalDamage combines a percentage-of-damage part with a percentage-of-health part, then adds
 * global modifiers and applies the owner's campaign modifier. CalcHealthIncOverTime builds healing
 * the same way. Several methods pass the summed item bonus back through a ref parameter so callers
 * can print it in the popup text.
 */
using BrataRen.MergeKingdom.Battle.Skills;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Battle.Effectors;
using Game.Scripts.Controllers.Battle.BossBattle;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.Battle
{
    public static class EffectorHelpers
    {
        /// <summary>
        /// Adds up the value each applied expedition item stores under the given key. Items without
        /// the key add nothing, and with no items the result is 0. Running the item's event is a
        /// side effect of each lookup, so every call on a positive item runs its event again.
        /// Example: items holding 5 and -2 give 3, and only the first runs its event.
        /// </summary>
        public static float GetModValueForParameter(HeroController ownerHero, Effector effector, string parameter)
        {
            float modAmount = 0f;


            foreach (ExpeditionItem expeditionItem in effector.GetAllValidExpeditionItems())
            {
                if (expeditionItem.valueLookUp.ContainsKey(parameter))
                {
                    float val = expeditionItem.valueLookUp[parameter];
                    modAmount += val;
                    // Items with a zero or negative value still count toward the sum but do not
                    // run their event.
                    if (val > 0f)
                    {
                        expeditionItem.ExecuteEvent(ownerHero);
                    }
                }
            }

            return modAmount;

        }

        public static float CalcGlobalHealthMods(HeroController ownerHero, Effector effector, float baseAmount)
        {

            float flatModAmount = GetModValueForParameter(ownerHero, effector, Effector.EXPEDITION_ITEM_HP_HEAL_FLAT);
            float percModAmount = GetModValueForParameter(ownerHero, effector, "globalHealModPerc");
            
            // Returns only the extra healing, not base plus extra; the caller adds it to the base.
            return (baseAmount * (percModAmount / 100)) + flatModAmount;
        }

        public static float CalcGlobalDamageMods(HeroController ownerHero, Effector effector, float baseAmount)
        {
            float flatModAmount = GetModValueForParameter(ownerHero, effector, Effector.EXPEDITION_ITEM_GLOBAL_DAMAGE_FLAT);
            float percModAmount = GetModValueForParameter(ownerHero, effector, Effector.EXPEDITION_ITEM_GLOBAL_DAMAGE);
            
            // Returns only the extra damage. Example: base 200, a 10 percent bonus and a flat 5
            // give 200 * 0.1 + 5 = 25, and CalcTotalDamage then totals 225.
            return baseAmount * (percModAmount / 100) + flatModAmount;
        }

        /// <summary>
        /// The ref parameter receives the item bonus to the heal percentage so the caller can show
        /// it in the popup.
        /// </summary>
        public static int CalcHealthIncOverTime(HeroController ownerHero, Effector effector, ref float modAmount)
        {
            float currModAmount = GetModValueForParameter(ownerHero, effector, Effector.EXPEDITION_ITEM_HP_HEAL);
            modAmount = currModAmount;
            // The heal is based on the owner's MaxHealth, not the healed hero's. Example:
            // MaxHealth 1000, hpPercHeal 5 and an item bonus of 2 give 70.
            float baseHealAmount =  (ownerHero.MaxHealth * (effector.effectorData.hpPercHeal + currModAmount) / 100);
            // Global heal modifiers are added on top of the base heal, then the sum is rounded to
            // the nearest integer.
            return UnityEngine.Mathf.RoundToInt(baseHealAmount + EffectorHelpers.CalcGlobalHealthMods(ownerHero, effector, baseHealAmount));
		}

		public static float CalcPercDamage(HeroController ownerHero, Skill ownerSkill, Effector effector, HeroController target, ref float expeditionModAmount)
        {
            float modAmount = GetModValueForParameter(ownerHero, effector, Effector.EXPEDITION_ITEM_DAMAGE_PERC);

            expeditionModAmount = modAmount;
            
            // The product of skill flat damage, the percentage (data plus item bonus), the owner's
            // base-attack buffs, the stack modifier, the target's damage modifiers and the
            // defender modifier. Any factor of 0 makes the whole result 0.
            return ownerSkill.GetHeroStats().totalFlatDamage * (effector.effectorData.damagePercDamage + modAmount) / 100 * ownerHero.GetAllBaseAttackDamageBuffs() * effector.GetEffectorStackModifier() * target.GetAllDamageModifiers() * CalcDefenderStatsMod(ownerHero, ownerSkill, effector, target); 
        }

        public static float CalcOwnerPerHPDamage(HeroController ownerHero, Skill ownerSkill, Effector effector, HeroController target, ref float expeditionModAmount)
        {
            float selfModAmount = GetModValueForParameter(ownerHero, effector, Effector.EXPEDITION_ITEM_SELF_DAMAGE_HP_PERC);
			float enemyModAmount = GetModValueForParameter(ownerHero, effector, Effector.EXPEDITION_ITEM_ENEMY_DAMAGE_HP_PERC);

			expeditionModAmount = selfModAmount + enemyModAmount; 

            // Two terms: a percentage of the owner's MaxHealth and a percentage of the target's
            // MaxHealth, each scaled by the stack modifier. Example: owner 1000 at 2 percent plus
            // target 500 at 4 percent gives 40 before stacking.
            return ownerHero.MaxHealth * (effector.effectorData.hpPercDamage + selfModAmount) / 100 * effector.GetEffectorStackModifier() 
                + target.MaxHealth * (effector.effectorData.enemyPercHPDamage + enemyModAmount) / 100 * effector.GetEffectorStackModifier(); 
        }

        public static float CalcDefenderStatsMod(HeroController ownerHero, Skill ownerSkill, Effector effector, HeroController target)
        {
            // Only an owner on the ENEMY side gets the skill's defenderStatsModifier; every other
            // side uses 1.
            return ownerHero.BattleSide == BattleSide.ENEMY ? ownerSkill.GetHeroCombatData().defenderStatsModifier : 1f;
        }

        public static float CalcTotalDamage(HeroController ownerHero, Skill ownerSkill, Effector effector, HeroController target, ref float expeditionModAmount)
        {
            float percDamage = CalcPercDamage(ownerHero, ownerSkill, effector, target, ref expeditionModAmount);
            // A separate local holds the health-percentage bonus, because passing
            // expeditionModAmount again would overwrite the bonus that CalcPercDamage already
            // wrote.
            float hpModAmount = 0f;
            float ownerPerHPDamage = CalcOwnerPerHPDamage(ownerHero, ownerSkill, effector, target, ref hpModAmount);
            expeditionModAmount += hpModAmount;
            float baseDamage = percDamage + ownerPerHPDamage;
            // Global modifiers see the combined base, so their percentage applies to both damage
            // parts.
            float totalDamage = baseDamage + EffectorHelpers.CalcGlobalDamageMods(ownerHero, effector, baseDamage);
            return totalDamage * ownerHero.CampaignMod;
        }
        /// <summary>
        /// Delegates entirely to the target's aggregated health drain. Damage multiplies the result
        /// by the damage dealt.
        /// </summary>
        public static  float CalcLifeStealHealth(HeroController ownerHero, Skill ownerSkill, Effector effector, HeroController target, ref float modAmount)
        {
            return target.GetAllHealthDrainPerAttack(ref modAmount);
        }

        public static void DoDamageTextPopup(OldBattleFXController battleFxController, HeroController target, float amount, float modAmount = 0f)
        {
            // The amount is cast to int, which truncates: 42.7 shows as "-42". A positive bonus is
            // appended, for example "-42 -(3) HP".
            string txt = string.Format("-{0}", (int)amount);
            txt += modAmount > 0 ? string.Format(" -({0}) HP", modAmount) : " HP";

            battleFxController.CreateFloatingTextObject("-1", target.UniqueId, target.heroOVC.contextAnchor.position + new UnityEngine.Vector3(0, 0.2f, 0),
                txt, MergeKingdomUtils.RGBToColor(249, 116, 116), 0.6f, 0.05f, "battleFloatingTextAnimated");

        }

        public static void DoAddHealthTextPopup(OldBattleFXController battleFxController, HeroController target, float amount, float modAmount = 0f)
        {
            // Unlike the damage popup, the amount is formatted without an int cast.
            string txt = string.Format("+{0}", amount);
            txt += modAmount > 0 ? string.Format(" +({0}) HP", modAmount) : " HP";

            battleFxController.CreateFloatingTextObject("-1", target.UniqueId, target.heroOVC.contextAnchor.position,
                txt, UnityEngine.Color.green, 0.35f, 0.025f, "healFloatingText");
        }

		/// <summary>
		/// The text is placed 0.6 units above the anchor, which is higher than the damage popup's
		/// 0.2.
		/// </summary>
		public static void ShowPopupText(OldBattleFXController battleFxController, HeroController target, string text, int red, int green, int blue, float modAmount = 0f)
        {
            battleFxController.CreateFloatingTextObject("-1", target.UniqueId, target.heroOVC.contextAnchor.position + new UnityEngine.Vector3(0, 0.6f, 0),
                text, MergeKingdomUtils.RGBToColor(red, green, blue), 0f, 0f, "battleFloatingTextAnimated");
		}


	}

}
