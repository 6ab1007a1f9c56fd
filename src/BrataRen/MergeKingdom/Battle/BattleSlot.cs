/*
 * Maps each battle slot state to one visual: each SlotStateMap pairs a state with a child object,
 * and SetState hides them all before showing the first match. The slot also records its side,
 * type, occupant, number and lock flag, and can move all its visuals onto one sorting layer.
 */
using UnityEngine;
using BrataRen.MergeKingdom.Utils;
using BrataRen.MergeKingdom.Controllers;

namespace BrataRen.MergeKingdom.Battle
{
    public class BattleSlot : MonoBehaviour
    {
        public BattleSide battleSide;
        public BattleSlotType battleSlotType;
        public HeroController occupant;
        public int slotNum;
        public SlotStateMap[] slotStates;
        public bool isLocked;

        public void DisableAllSlots()
        {
            foreach (SlotStateMap currStateMap in slotStates)
            {
                currStateMap.sprite.SetActive(false);
            }
        }

        /// <summary>
        /// A null slotStates array leaves the visuals untouched, and a state with no entry leaves
        /// every visual hidden.
        /// </summary>
        public void SetState(BattleSlotState state)
        {
            if (slotStates == null) {
                return;
            }

            DisableAllSlots();

            foreach (SlotStateMap currStateMap in slotStates)
            {
                if (currStateMap.State == state)
                {
                    currStateMap.sprite.SetActive(true);
                    break;
                }
            }
        }

        public void SetSlotGFXRenderLayer(string renderLayer)
        {
            foreach (SlotStateMap currStateMap in slotStates)
            {
                currStateMap.sprite.transform.SetSpriteSortingLayer(renderLayer);
            }

            this.transform.SetSpriteSortingLayer(renderLayer);
        }
    }
}
