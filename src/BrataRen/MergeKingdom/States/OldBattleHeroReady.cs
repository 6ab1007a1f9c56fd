/*
 * A battle hero state that only logs when entered. Update and exit do nothing, and it never lets a
 * skill trigger.
 */
using BrataRen.MergeKingdom.Battle;
using UnityEngine;
using Object = System.Object;

namespace BrataRen.MergeKingdom.States
{
	public class OldBattleHeroReady : State
	{
		public OldBattleHeroReady()
		{
			
		}
		
		public override void OnEnter()
		{
			Debug.Log("HERO_STATE: READY");
		}

		public override void OnUpdate()
		{
			
		}

		public override void OnExit()
		{
			
		}

		public override bool CanTriggerSkill()
		{
			return false;
		}
	}
}
