using BrataRen.Framework;
using BrataRen.MergeKingdom.Battle.Skills;
using BrataRen.MergeKingdom.Battle.CharacterStates;
using UnityEngine;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.Battle
{
    public class HeroEventController : MonoBehaviour
    {
        public HeroController HeroController { get; set; } //This is the real hero this is pulling from.
        public CharacterStateMachine CharacterStateMachine { get; set; }

        public void OnExecutionEvent()
        {
            //Execute all necessary actions from our animevents.
            CharacterStateMachine.OnExecutionEvent();
        }

        public void OnBaseAttackTargetEffect()
        {
            //Notify our state machine which skill->effect we are acting on
            CharacterStateMachine.OnBaseAttackTargetEffect();
        }

        public void OnTargetEffect()
        {
            //Notify our state machine which skill->effect we are acting on
            CharacterStateMachine.OnTargetEffect();
        }

        public void OnHeroDead()
        {
            CharacterStateMachine.OnHeroDiedAnimEvent();
        }

        public void OnSkillEndEvent(SkillType type)
        {
            // Handle transition out of attack skill to back to idle state
            CharacterStateMachine.OnSkillEndEvent(type);
        }

        public void SetFullColor()
        {
        }
    }
}
