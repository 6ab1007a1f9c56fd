/*
 * Static combat helpers that answer side, row, facing and distance questions about entities placed
 * on grid cells, and resolve a single damage hit. DoDamage drives the hit: CalculatePowerForDamage
 * rolls power and a critical flag, CalculateReducedDamage applies armour and a block roll, and the
 * target's stats controller then takes the damage, followed by kill and critical events, floating
 * text and hit effects. Balance values come from a shared BattleConfig held in a static field, so
 * SetBattleConfig must run before any of the damage or power methods. Positions are read from the
 * cell that an entity's battle component points at.
 */
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Battle.Components;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.Battle
{
    public class BattleEntityHelper
    {
        /// <summary>
        /// Shared by every caller; read by the power, armour and block calculations and by the
        /// energy award on a kill.
        /// </summary>
        static BattleConfig battleConfig;
        public static void SetBattleConfig(BattleConfig config)
        {
            battleConfig = config;
        }

        /// <summary>
        /// Any two different sides count as enemies; entities on the same side, including an entity
        /// compared with itself, never do.
        /// </summary>
        public static bool IsMyEnemy(GameEntity me, GameEntity them)
        {
            bool bResult = false;
            Side meSide = me.battleEntity.side;
            Side themSide = them.battleEntity.side;

            if (meSide != themSide)
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Compares only the row (y) of the cells the two entities occupy.
        /// </summary>
        public static bool OnMyRow(GameEntity me, GameEntity them)
        {
            bool bResult = false;
            if (me.battleEntity.gridEntity.battleCell.pos.y == them.battleEntity.gridEntity.battleCell.pos.y)
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Comparisons are strict, so a target in the same column is never in front; a facing other
        /// than Left or Right logs a warning and yields false.
        /// </summary>
        public static bool InFrontOfMe(GameEntity me, GameEntity them)
        {
            bool bResult = false;
            switch (me.battleEntity.facing)
            {
                case Facing.Left:
                    if (me.battleEntity.gridEntity.battleCell.pos.x > them.battleEntity.gridEntity.battleCell.pos.x)
                    {
                        bResult = true;
                    }
                    break;
                case Facing.Right:
                    if (me.battleEntity.gridEntity.battleCell.pos.x < them.battleEntity.gridEntity.battleCell.pos.x)
                    {
                        bResult = true;
                    }
                    break;
                default:
                    Debug.LogWarning("InFrontOfMe: Bad facing type");
                    break;
            }
            return bResult;
        }

        public static int GetDistance(GameEntity me, GameEntity them)
        {
            int xdist = me.battleEntity.gridEntity.battleCell.pos.x - them.battleEntity.gridEntity.battleCell.pos.x;
            int ydist = me.battleEntity.gridEntity.battleCell.pos.y - them.battleEntity.gridEntity.battleCell.pos.y;
            // Euclidean cell distance truncated toward zero: offsets (3,4) give 5, while a
            // diagonal neighbour at (1,1) gives 1.41, returned as 1.
            return (int)Mathf.Sqrt((xdist * xdist) + (ydist * ydist));
        }

        public static void NoteEntityDead(GameEntity heroEntity)
        {
            // Goes through the battle system held by the grid singleton, so
            // BattleGridSystem.battleSystem has to be assigned before any entity dies.
            BattleGridSystem.GetInstance().battleSystem.SetDead(heroEntity);
        }

        public static bool CanBeTargetted(GameEntity heroEntity)
        {
            if (!heroEntity.hasBattleEntity)
            {
                Debug.Log("No battle entity!");
            }

            // A target must be both alive and in a character state that reports it can be
            // targetted; the missing-component check above only logs and does not stop the reads
            // that follow.
            bool bResult = !heroEntity.battleEntity.bDead;
            bResult &= (heroEntity.characterStateMachine.value.OwnerImpliedToBeTargettable());

            return bResult;
        }

        public static Side GetOpposingSide(Side mySide)
        {
            // Anything that is not Ally maps to Ally.
            return mySide == Side.Ally ? Side.Enemy : Side.Ally;
        }

        public static Transform GetAnchorTransform(GameEntity hero, AnchorPointType anchor)
        {
            // Falls back to the view object's own transform when there is no anchor controller or
            // it has no point of the requested type.
            Transform anchorpoint = hero.viewObject.transform;
            AnchorPointController anchorController = hero.battleObjectInfo.anchorPts;
            if (anchorController != null)
            {
                Transform found = anchorController.GetAnchorPoint(anchor);
                if (found != null)
                {
                    anchorpoint = found;
                }
            }
            return anchorpoint;
        }

        public static Vector3 GetAnchorPosition(GameEntity hero, AnchorPointType anchor)
        {
            return GetAnchorTransform(hero, anchor).position;
        }

        public static void DebugShowSkill(GameEntity hero, BattleSkillType type)
        {
            hero.battleObjectInfo.contextUI.DebugShowSkill(type);
        }

        // note attacker can be null for bombs etc
        public static DamageResolution DoDamage(GameEntity attacker, CharacterStatsController attackerstats, GameEntity target, string hitFXName, bool bUltimate = false, float fModifier = 1f)
        {
            DamageResolution damageResult;
            BattleSystem battlesystem = BattleSystem.GetInstance();
            float power = 0f;
            float reducedpower = 0f;
            bool bIsCritical = false;

            // The critical roll happens inside CalculatePowerForDamage and comes back through the
            // ref flag; the modifier scales the rolled power before armour and block apply, and
            // attackerstats is read even when attacker is null.
            power = CalculatePowerForDamage(attackerstats, target, bUltimate, ref bIsCritical);
            power *= fModifier;
            reducedpower = CalculateReducedDamage(attackerstats, target, power);

            BattleLog.Add(BattleLog.LogType.Damage, $"{attackerstats.GetDebugName()} attempted to inflict {power.ToString("F0")} [{(bUltimate ? "ULTIMATE" : "skill")}] damage with {attackerstats.GetHit()} hit chance on {BattleEntityHelper.GetHeroName(target)} with block chance {target.characterStats.Controller.GetBlock()} and actually inflicted {reducedpower.ToString("F0")} damage");

            // Any positive value counts as a hit, even a fraction below one that the int cast
            // passes to TakeDamage as 0; zero or negative reduced power, as when armour reaches
            // the reduction divisor, takes the miss branch.
            if (reducedpower > 0)
            {
                TriggerableSkillTracking controller = TriggerableSkillTracking.GetInstance();
                damageResult = target.characterStats.Controller.TakeDamage(DamageType.Physical, (int)reducedpower);
                // Only a fatal result grants the attacker the configured kill energy, fires
                // KillingBlow skills and records the kill.
                if (damageResult.Result == DamageResult.FatalDamage)
                {
                    //when attacker is dead the entity does not exist any more.
                    if (attacker != null)
                    {
                        //gain an os that we killed someone
                        var gainedEnergy = battleConfig.energyGainOnKill;
                        attacker.characterStats.Controller.GainEnergy(gainedEnergy);

                        controller.TriggerSkillsOnEvent(SkillTriggerEvent.KillingBlow, attacker);
                        battlesystem.TrackKill(attacker);
                    }
                }

                // The CRIT! text needs a live attacker, but the Critical trigger fires regardless,
                // carrying the target as the receiver.
                if (bIsCritical)
                {
                    if (attacker != null)
                    {
                        battlesystem.AddFloatText(attacker, "CRIT!", Color.magenta);
                    }
                    AdditionalSkillEventData data = new AdditionalSkillEventData();
                    data.ReceiverEntity = target;
                    controller.TriggerSkillsOnEvent(SkillTriggerEvent.Critical, attacker, data);
                }

                // A null or empty effect name skips the hit effect.
                if (!string.IsNullOrEmpty(hitFXName))
                {
                    battlesystem.TriggerSkillVFX(target, SkillFXTrigger.TargetOfSkill, hitFXName);
                }
            }
            else
            {
                // A miss returns a NoDamage result with a zero amount and never calls TakeDamage.
                damageResult = new DamageResolution(DamageResult.NoDamage, 0);
                if (target != null)
                {
                    battlesystem.AddFloatText(target, "MISS!", Color.grey);
                }
            }
            return damageResult;
        }

        private static string GetHeroName(GameEntity hero)
        {
            string heroName;
            if (hero != null)
            {
                heroName = hero.viewObject.name;
            }
            else
            {
                heroName = "{unknown}";
            }
            return heroName;
        }

        public static string GetSideName(GameEntity hero)
        {
            string sideName = "Unknown";
            if (hero != null)
            {
                sideName = hero.battleEntity.side.ToString();
            }
            // Produces, for example, "[ SIDE: Ally]", or "[ SIDE: Unknown]" for a null entity.
            return "[ SIDE: " + sideName + "]";
        }

        public static float CalculatePowerForDamage(CharacterStatsController attackerstats, GameEntity target, bool bUltimate, ref bool bIsCritical)
        {
            // Worked example: attack 100 with ultimate bonus 0.5 gives 150; after the
            // target-status adjustment, a critical with bonus 0.2 and config criticalDamage 50
            // multiplies by 1 + 0.2 + 0.5 = 1.7.
            float power = attackerstats.GetAttackDamage();
            if (bUltimate)
            {
                power *= (1f + attackerstats.GetUltimateBonus());
            }

            power = attackerstats.AdjustPowerForTargetStatus(power, target);

            // Random.value lies in [0,1], so critical chance is read as a fraction rather than a
            // percentage; the flag is written on both branches.
            float fchance = UnityEngine.Random.value;
            if (fchance < attackerstats.GetCriticalChance())
            {
                bIsCritical = true;
                power *= (1f + (attackerstats.GetCriticalBonus() + (battleConfig.criticalDamage / 100f)));
            }
            else
            {
                bIsCritical = false;
            }
            return power;
        }

        public static float CalculatePower(CharacterStatsController attackerstats, bool bUltimate)
        {
            // Same roll as CalculatePowerForDamage, but with no target-status adjustment and no
            // critical flag reported back.
            float power = attackerstats.GetAttackDamage();
            if (bUltimate)
            {
                power *= (1f + attackerstats.GetUltimateBonus());
            }
            float fchance = UnityEngine.Random.value;
            if (fchance < attackerstats.GetCriticalChance())
            {
                power *= (1f + (attackerstats.GetCriticalBonus() + (battleConfig.criticalDamage / 100f)));
            }
            return power;
        }

        public static float CalculateReducedDamage(CharacterStatsController attackerstats, GameEntity target, float fInputDamage)
        {
            CharacterStatsController targetstats = target.characterStats.Controller;
            float fReducedDamage = fInputDamage;
            // Armour ignore can bring effective armour down to zero but not below.
            float fTargetArmour = Mathf.Max(targetstats.GetArmour() - attackerstats.GetArmourIgnore(), 0f);

            // Reduction grows with armour and shrinks with the target's star level: armour 50,
            // armourReductionXVal 100, star 2 and armourReductionYVal 25 give 50 / 150 = 0.33, so
            // 300 input becomes 200.
            float reduceFraction = fTargetArmour / (battleConfig.armourReductionXVal + targetstats.GetStarLevel() * battleConfig.armourReductionYVal);
            fReducedDamage = fReducedDamage * (1f - reduceFraction);
            // Block chance and roll share a 0 to 100 scale, and the attacker's hit subtracts
            // directly from the target's block, so block 30 against hit 10 blocks when the roll is
            // under 20.
            float destBlockChance = targetstats.GetBlock() - attackerstats.GetHit();

            float blockRoll = UnityEngine.Random.value * 100;
            BattleLog.Add(BattleLog.LogType.Info, "Reduced damage calculation chance: " + destBlockChance + ", Reduced damange calculation roll: " + blockRoll);

            if (blockRoll < destBlockChance)
            {
                // A block scales damage by the target's reduce-damage percentage: 30 turns 200
                // into 140.
                fReducedDamage = fReducedDamage * (1f - (targetstats.GetReduceDamage() / 100f));
            }

            return fReducedDamage;
        }
    }
}
