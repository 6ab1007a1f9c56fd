/*
 * Plain record of an effect GameObject, its effect type, an owner ID and an ID.
 */
using UnityEngine;

namespace BrataRen.MergeKingdom.Battle
{
    public class EffectInstanceData
    {
        public long ownerUniqueId;
        public GameObject effect;
        public BattleFXType fxType;
        public int uniqueID;
    }

}
