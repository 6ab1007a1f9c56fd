/*
 * Runs a melee attack from a countdown and a target event. Idle updates shrink NextAttackTime by
 * buff-scaled time. When the target event fires, the hit deals damage to the current target and
 * shows floating text, then resets the timer and exits the skill.
 */
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Battle.Skills;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
namespace BrataRen.MergeKingdom.HeroSkill
{
	public class MeleeAttack : Skill
	{
		public override void Init(BattleController battleController, HeroSkillData skillData, HeroController owner, ObjectFactory objectFactory, CombatData heroCombatData, BattleFXController battleFxController)
		{
			base.Init(battleController, skillData, owner, objectFactory, heroCombatData, battleFxController);
			// The countdown is set at init and again after each hit, so it is armed before the
			// first idle update.
			SetNextAttackTime();
		}

		private void DoHitEffect()
		{
			var targetHero = heroController.TargetHero;
			if (targetHero != null)
			{
				targetHero.OnDefended();
				// Only enemy-side attackers use defenderStatsModifier; every other side uses 1.
				var defenderStatsModifier = heroController.BattleSide == BattleSide.ENEMY ? heroCombatData.defenderStatsModifier : 1f;
				// The int cast truncates: power 10, modifier 1.5 and buffs 1.1 give 16.5, so the
				// damage is 16.
				var damageValue = (int) (heroCombatData.attackPower * defenderStatsModifier * heroController.GetAllBaseAttackDamageBuffs());
				targetHero.SetHealth(targetHero.GetHealth() - damageValue);
				battleFxController.CreateFloatingTextObject("-1", heroController.UniqueId, targetHero.GetEffectAnchorPosition("floatingText"), string.Format("-{0}", damageValue), Color.red, 1f, 1f, "battleFloatingText");
				OnTargetEffect();
				heroController.SetAnimationBool("Attack", false);
			}
			// These steps run even without a target, so the timer still resets and the skill still
			// exits.
			SetNextAttackTime();
			heroController.OnAttack();
			OnExit();
		}

		public override void OnTargetEvent()
		{
			DoHitEffect();
		}

		public override void OnUpdateIdle()
		{
			// Attack-speed buffs scale the elapsed time, so a buff of 2 halves the wait.
			NextAttackTime -= Time.deltaTime * heroController.GetAllBaseAttackSpeedBuffs();
		}
	}
}
