/*
 * Plain holder pairing a hero skill id and player icon path with a battle slot.
 */
using UnityEngine;
using BrataRen.MergeKingdom.Battle;

namespace BrataRen.MergeKingdom.Data
{
    public class HeroSkillUIData
    {
        public string id;
        public string iconPathPlayer;
        public BattleSlot battleSlot;
    }
}
