/*
 * A skill whose entry step only runs the base Skill entry behaviour and adds nothing of its own.
 */
using BrataRen.MergeKingdom.Battle;
using BrataRen.MergeKingdom.Battle.Skills;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
namespace BrataRen.MergeKingdom.Battle.Skills
{
	public class ShieldBash : Skill
	{
		public override void OnEnter()
		{
			base.OnEnter();
		}
	}
}
