/*
 * What an ActionData does when ActionController.HandleAction runs it. NONE (the value a data entry
 * without a type gets) only plays the action's audio clip.
 */
namespace BrataRen.MergeKingdom.Data
{
    public enum ActionType
    {
        NONE = 0,
        HEAL,
        SPAWN,
        SPAWN_DUPE,
        OPEN_UI,
        SPAWN_LOOT,
        SPAWN_BUBBLE_LOOT,
        CONTAINER_SIZE,
        COLLECT_COIN,
        PURCHASE_SHOP_ITEM,
        WORKER_ACTION,
        WORKER_CAP_ACTION,
        EXPERIENCE,
        PLAY_FOOTPRINT_REVEAL,
        UNLOCK_SHOP,
        SPAWN_COIN_BAG,
        COLLECT_PERC_COIN_NO_BAG,
        COLLECT_GEMS,
        SPAWN_PERC_COIN_BAG,
        SPAWN_LOOT_POOL,
        INCREASE_FEATHER_QUANTITY,
        COLLECT_HERO_TOKEN,
        COLLECT_SC_NO_OVERFLOW,
        COLLECT_SC_OVERFLOW,
        CHANGE_GOLD_CHARGE,
        BATTLE_TOKEN,
        COLLECT_RESOURCE,
        UNLOCK_CRAFTING,
        COLLECT_RANK_COIN,
        FILL_GEM_CHEST_30_DAY,
        COLLECT_GEM_CHEST_30_DAY,
        ADD_SAGA_REWARDS,
        REMOVE_SAGA_REWARDS,
        ADD_SAGA_STAMINA,
        ADD_AND_OVERFLOW_SAGA_STAMINA,
        REFILL_SAGA_STAMINA,
        LOOK_AT_SPAWNED,
    }
}
