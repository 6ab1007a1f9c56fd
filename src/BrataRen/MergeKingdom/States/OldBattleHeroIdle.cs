/*
 * The idle state of the older battle flow. Entering it logs the entity id and clears the hero's
 * Move, Victory, Attack and Special animation bools.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.States
{
    public class OldBattleHeroIdle : State
    {
        public const string BATTLE_HERO_IDLE = "BattleHeroIdle";

        public override void OnEnter()
        {
            Debug.Log("HERO_STATE: IDLE " + owner.gameObject.id);

            owner.heroController.heroController.ClearAllAnimBools();
        }

        public override void OnUpdate()
        {
        }

        private void CheckDistanceFromTarget()
        {
        }

        public override void OnExit()
        {
        }
    }
}
