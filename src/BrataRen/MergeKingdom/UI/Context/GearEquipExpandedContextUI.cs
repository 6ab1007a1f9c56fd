/*
 * The context UI of a gear offered to a hero; GetPromotionItem finds in the world the gear a hero
 * needs in a slot for its promotion.
 */
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.UI.Context
{
    public class GearEquipExpandedContextUI : ContextUIView
    {
        /// <summary>
        /// The world entity of the gear the hero's promotion requires in slot i_index; null when
        /// none is required there or none is in the world.
        /// </summary>
        public static GameEntity GetPromotionItem(GameEntity heroEntity, int i_index, DataProvider dataProvider, WorldController worldController)
        {
            string heroId = heroEntity.hasHut ? heroEntity.hut.harvestersId : heroEntity.gameObject.id;
            CombatData combatData = dataProvider.GetCombatData(heroId);
            if (combatData == null || combatData.promotionReqGear == null || combatData.promotionReqGear.Count <= i_index || string.IsNullOrEmpty(combatData.promotionReqGear[i_index]))
            {
                return null;
            }
            return worldController.GetEntityInScene(combatData.promotionReqGear[i_index], true);
        }
    }
}
