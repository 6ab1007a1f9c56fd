/*
 * Turns game state from the DataProvider service and world entities into display values
 * (fractions, "a/b" texts, formatted currency, state strings, sorted object lists) and hands them
 * to one live context instance through SetValue and LoadObjectsIntoContext. Most helpers go
 * through the static instance field, which the constructor assigns, so a context must be built
 * before they are called. Services are looked up lazily and cached in static fields that the
 * constructor clears. List panels follow one pattern: a list of objects is loaded under "root.0",
 * "root.1" and so on, and the comma-separated list of those paths is stored under a separate list
 * key. Shop code depends on order: UpdateItemStatesForShopCategory writes to
 * "game.ui.shop.items_list.i", so its list must have the same order as the one
 * LoadAllShopItemsOfItemType loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrataRen.Framework.DataBinding.Core;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using Entitas;
using BrataRen.MergeKingdom.Core;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Components;
using BrataRen.MergeKingdom.Helpers;

namespace BrataRen.MergeKingdom.Data;

public class UIDataContext : Context
{
	/// <summary>
	/// Popup modes of the region attack wheel. SetRegionAttackPopupState maps each member to one of
	/// the REGION_ATTACK_WHEEL_* flag keys and clears the others.
	/// </summary>
	public enum RegionMapPopupState { ATTACK, RELOAD, LOADING, BATTLERESULT, TOURNAMENT_END };
	public const string DISCOVERED_BUILDING_IMAGE_KEY = "ui.popup.unlock.image";
	public const string DISCOVERED_BUILDING_TITLE_KEY = "ui.popup.unlock.title";

    //Kingdom experince
    public const string PLAYER_EXP_UI_KEY = "game.ui.player.experience";
	public const string PLAYER_EXP_TEXT_UI_KEY = "game.ui.player.experience.text";
	public const string PLAYER_LEVEL_UI_KEY = "game.ui.player.level";
	//harvester HUD panel
	public const string AVAILABLE_HARVESTER_ACTIONS_SLIDER = "game.ui.player.worker_actions.slider";
	public const string AVAILABLE_HARVESTER_ACTIONS = "game.ui.player.worker_actions";
	public const string AVAILABLE_HARVESTER_ACTIONS_TIMER = "game.ui.player.worker_action_timer";
	public const string HARVESTER_ACTION_REFILL_COST = "game.ui.player.worker_actions.refillCost";
	public const string HARVESTER_REFILL_COST_BUTTON = "game.ui.player.worker_actions.refillButton";
	public const string BOOST_HARVESTER_ACTIONS_TEXT = "game.ui.player.worker_boost.text";
	public const string HAS_HARVESTERS = "game.ui.player.workers";
    //castlePower HUD panel
    public const string HAS_CASTLEPOWER = "game.ui.player.castleLevel";
    public const string LEVEL_UP_DESCR_POPUP = "ui.popup.levelUp.description";
    public const string ONLINE_HUD = "game.ui.onlineHUD.enable";
	public const string HAS_PLAYER_SOFT_CURR = "game.ui.player.hasSoftCurrency";
	public const string PLAYER_SOFT_CURR_AMOUNT = "game.ui.player.softCurrencyAmount";
    public const string PLAYER_SOFT_CURR_SLIDER = "game.ui.player.softCurrencySlider";
	public const string PLAYER_HARD_CURR_AMOUNT = "game.ui.player.hardCurrencyAmount";
	/// <summary>
	/// Prefix, not a complete key. SetResourceAmount appends the GameObjectType member name, so
	/// each resource type gets its own key directly under "game.ui.player.".
	/// </summary>
	public const string PLAYER_RES_CURR_AMOUNT = "game.ui.player.";
	public const string HAS_PLAYER_DEFENCE = "game.ui.player.hasDefence";
	public const string PLAYER_DEFENCE_AMOUNT = "game.ui.player.defenceAmount";
	public const string PLAYER_DEFENCE_SLIDER = "game.ui.player.defenceSlider";
	//Quest UI Panel
	public const string CURR_UI_QUEST = "game.ui.quest";
	public const string QUEST_ACTORS_LIST_KEY = "game.ui.quest.actors";
    public const string QUEST_ACTORS_LIST_ITEM_KEY = "game.ui.quest.actors_item";
	public const string QUEST_REWARD_LIST_KEY = "game.ui.quest.rewards";
	public const string QUEST_REWARD_LIST_ITEM_KEY = "game.ui.quest.reward_item";
	public const string QUEST_PANEL_UNIQUE_ID = "game.ui.quest.uniqueId";
	public const string QUEST_LEVEL = "game.ui.quest.level";
	public const string QUEST_CAN_PERFORM = "game.ui.quest.canPerform";
	public const string QUEST_LEVEL_SLIDER = "game.ui.quest.levelSlider";
	public const string QUEST_POWER_SLIDER = "game.ui.quest.currPowerSlider";
	public const string CURR_PLAYER_POWER = "game.ui.quest.currPower";

	//Discovery UI Panel
	public const string DISCOVERY_CHAINS_LIST_ITEM_KEY = "game.ui.discovery.chain_item";
    public const string DISCOVERY_CHAINS_LIST_KEY = "game.ui.discovery.chains";

    public const string DISCOVERY_CHAIN_UI = "game.ui.discovery.chain";
	public const string DISCOVERY_CHAIN_TITLE_PATH = "game.ui.discovery.chain.path";
	public const string DISCOVERY_CHAIN_DESCRIPTION = "game.ui.discovery.chain.description";
	public const string DISCOVERY_CHAIN_PROGRESS = "game.ui.discover.chain.progress";
	public const string DISCOVERY_CHAIN_PROGRESS_TEXT = "game.ui.discover.chain.progress.text";
	public const string DISCOVERY_CHAIN_PROGRESS_COMPLETE = "game.ui.discover.chain.progress.complete";

	public const string DISCOVERY_CHAIN_LIST_ITEM_KEY = "game.ui.discover.chain_item";
    public const string DISCOVERY_CHAIN_LIST_KEY = "game.ui.discovery.chain.elements";

	public const string DISCOVERY_SELECTED_ELEMENT = "game.ui.discovery.element";
    public const string DISCOVERY_SELECTED_ELEMENT_TITLE = "game.ui.discovery.chain.element.title";
    public const string DISCOVERY_SELECTED_ELEMENT_DESCR = "game.ui.discovery.chain.element.description";
    public const string DISCOVERY_SELECTED_ELEMENT_IMAGE = "game.ui.discovery.chain.element.image";
    public const string DISCOVERY_SELECTED_ELEMENT_LEVEL = "game.ui.discovery.chain.element.level";

    public const string DISCOVERY_SELECTED_ELEMENT_LIST_ITEM_KEY = "game.ui.discovery.chain.element.property_item";
    public const string DISCOVERY_SELECTED_ELEMENT_LIST_KEY = "game.ui.discovery.chain.element.properties";

	public const string DISCOVERY_TOTAL_OBJECTS = "game.ui.discovery.total.objects";
	public const string DISCOVERY_TOTAL_CHAINS = "game.ui.discovery.total.chains";
	public const string DISCOVERY_TOTAL_LOCKED_OBJECTS = "game.ui.discovery.total.locked";
	//Discovery HUD Panel
	public const string DISCOVERY_HUD_BUTTON_STATE = "game.ui.discovery.state";
	public const string DISCVOERY_HUD_BUTTON_ENABLE = "game.ui.discovery.enableButton";
    public const string DISCOVERY_VIAL_KNOWLEDGE_AMOUNT_FILL = "game.ui.discovery.knowledge.amount.fill";
    public const string DISCOVERY_VIAL_KNOWLEDGE_AMOUNT_TEXT = "game.ui.discovery.knowledge.amount.text";
    public const string DISCOVERY_VIAL_KNOWLEDGE_NAME = "game.ui.discovery.knowledge.name";
    public const string DISCOVERY_VIAL_KNOWLEDGE_DESC = "game.ui.discovery.knowledge.description";
    public const string DISCOVERY_VIAL_KNOWLEDGE_LEVEL = "game.ui.discovery.knowledge.level";
    public const string DISCOVERY_VIAL_KNOWLEDGE_FX = "game.ui.discovery.knowledge.fx";
	//Mission UI Panel
	public const string MISSION_HUD_LIST_ITEM_KEY = "game.ui.missions.active_item";
    public const string MISSION_HUD_LIST_KEY = "game.ui.missions.active";
	public const string MISSION_HUD_ENABLED = "game.ui.missions.enable";

	public const string MISSION_SELECTED_DETAILS_ID = "game.ui.missions.details.id";
    public const string MISSION_SELECTED_DETAILS_TITLE = "game.ui.missions.details.title";
    public const string MISSION_SELECTED_DETAILS_DESCR = "game.ui.missions.details.description";
    public const string MISSION_SELECTED_DETAILS_PROGR = "game.ui.missions.details.progress";
    public const string MISSION_SELECTED_DETAILS_NORM_PROG = "game.ui.missions.normprog";
	public const string MISSION_SELECTED_DETAILS_STATE_IMAGE = "game.ui.missions.details.stateImage";
    public const string MISSION_SELECTED_DETAILS_REF_IMAGE = "game.ui.missions.details.referenceImage";
    public const string MISSION_SELECTED_DETAILS_CLAIM = "game.ui.missions.details.claim.active";
    public const string MISSION_SELECTED_LOOT_LIST_ITEM_KEY = "game.ui.missions.details.loot_item";
    public const string MISSION_SELECTED_LOOT_LIST_KEY = "game.ui.missions.details.lootPreview";

	//Shop UI Panel
	public const string SHOP_LIST_KEY = "game.ui.shop.items";
    public const string SHOP_LIST_ITEM_KEY = "game.ui.shop.items_list";
    //Shop HUD Panel
    public const string SHOP_CATEGORY_NOTIFICATION_BUILDINGS = "game.ui.category.buildings_amount";
    public const string SHOP_CATEGORY_NOTIFICATION_ITEMS = "game.ui.category.items_amount";
    public const string SHOP_CATEGORY_NOTIFICATION_HEROES = "game.ui.category.heroes_amount";
    public const string SHOP_CATEGORY_NOTIFICATION = "game.ui.category";
    public const string SHOP_CATEGORY_NOTIFICATION_ENABLED = "game.ui.category.notification";
    public const string SHOP_NOTIFICATION = "game.ui.numPurchasable";
	public const string SHOP_AVAILABLE_STATE = "game.ui.shop.enableButton";
	public const string SELECTION_AVAILABLE_STATE = "game.ui.selection.enableButton";
    public const string SHOP_CURR_TAB_STATE = "game.ui.shop.curr_tab_state";
    public const string SHOP_NOTIFICATION_ENABLED = "game.ui.shop.notification_enabled";

	public const string CURR_SHOP_LIST_KEY = "game.ui.currency_shop.items";
    public const string CURR_SHOP_LIST_ITEM_KEY = "game.ui.currency_shop.items_list";
    public const string CURR_SHOP_FETCH_ERROR = "game.ui.currency_shop.fetch_error";

    /// <summary>
    /// State strings returned by GetShopItemState and written to each shop item's ".itemState"
    /// path. GetShopItemStateSorter ranks items with its own numbers, not with these strings.
    /// </summary>
    public const string SHOP_ITEM_UNLOCKED = "unlocked";
	public const string SHOP_ITEM_CANT_AFFORD = "cantAfford";
	public const string SHOP_ITEM_TIMED_CANT_AFFORD = "timed_item_cantAfford";
	public const string SHOP_ITEM_WAITING_FOR_UNLOCK = "waitingForUnlock";
	public const string SHOP_ITEM_LOCKED = "locked";
	public const string SHOP_ITEM_OUT_OF_STOCK = "timed_item_OutOfStock";
	public const string SHOP_ITEM_TIMED_UNLOCKED = "timed_item_unlocked";

	//Selection UI Panel
	public const string SELECTION_POPUP_IMAGE = "game.ui.selectionPopup.image";
    public const string SELECTION_POPUP_TITLE = "game.ui.selectionPopup.title";
    public const string SELECTION_POPUP_DECR = "game.ui.selectionPopup.descr";
    public const string SELECTION_POPUP_LEVEL = "game.ui.selectionPopup.level";
	public const string SELECTION_POPUP_OPEN = "game.ui.selectionPopup.open";
	public const string SELECTION_POPUP_SELL = "game.ui.selectionPopup.sell";
    public const string SELECTION_POPUP_TRASH = "game.ui.selectionPopup.trash";
	public const string SELECTION_POPUP_PRICE = "game.ui.selectionPopup.price";
    public const string SELECTION_POPUP_SELECTED_ITEM = "game.ui.selectionPopup.selectedItem";
    public const string SELECTION_POPUP_INFO = "game.ui.selectionPopup.info";
    public const string SELECTION_POPUP_CONFIRMATION = "game.ui.selectionPopup.confirmation";
    public const string SELECTION_POPUP_PROPERTY = "game.ui.selectionPopup.propertyEnable";
    public const string SELECTION_POPUP_PROPERTY_ICON = "game.ui.selectionPopup.icon";
	public const string SELECTION_POPUP_PROPERTY_RESULT_IMAGE = "game.ui.selectionPopup.resultImage";
	public const string SELECTION_POPUP_PROPERTY_QUANTITY = "game.ui.selectionPopup.quantity";

    //Settings UI
    public const string SETTINGS_SFX = "game.ui.settings.sfx";
    public const string SETTINGS_MUSIC = "game.ui.settings.music";

    //RecipeUI Panel
    public const string RECIPE_OBJECT_INFO = "game.ui.context.recipe.object_info";
    public const string RECIPE_OBJECT_LIST_ITEM_KEY = "game.ui.context.recipe_item";
    public const string RECIPE_OBJECT_LIST = "game.ui.context.recipe";
    public const string RECIPE_COMPLETE = "game.ui.recipe.complete";
	public const string RECIPE_GOLD_COST = "game.ui.recipe.goldCost";
	public const string RECIPE_HAS_GOLD_COST = "game.ui.recipe.hasGoldCost";
	public const string RECIPE_COOLDOWN = "game.ui.recipe.cooldown";

	//Level Up Info UI Panel
	public const string LEVEL_UP_INFO_TEXT = "ui.popup.level_up";
    public const string LEVEL_UP_INFO_IMAGE = "ui.popup.level_up.image";
	public const string LEVEL_UP_INFO_ITEM_ENABLED = "ui.popup.level_up.item_enabled";

	//Region Attack UI Panel
	public const string REGION_ATTACK_PLAYER_NAME = "ui.popup.attack.name";
    public const string REGION_ATTACK_TROPHIES = "ui.popup.attack.trophies";
    public const string REGION_ATTACK_TROPHIES_REWARD = "ui.popup.attack.trophiesReward";
	public const string REGION_ATTACK_PROTECTION_TIME = "ui.popup.attack.protectionTime";
	public const string REGION_ATTACK_DEFENCE = "ui.popup.attack.defence";
    public const string REGION_ATTACK_KNIGHT_POWER = "ui.popup.attack.assigned";
    public const string REGION_ATTACK_KNIGHTS_LIST_ITEM = "ui.popup.attack.knight_item";
	public const string REGION_ATTACK_KNIGHTS_LIST_KEY = "ui.popup.attack.knights";
	public const string REGION_ATTACK_AUTOASSIGN = "ui.popup.region.knights.autoassign";
	public const string REGION_ATTACK_WIN_PERCENTAGE_TEXT = "ui.popup.attack.percentage.text";
    public const string REGION_ATTACK_WIN_PERCENTAGE = "ui.popup.attack.percentage";
	public const string REGION_ATTACK_RESULT = "ui.popup.attack.result";
    public const string REGION_ATTACK_KNIGHT_ASSIGNED_LIST_ITEM = "ui.popup.attack.knight.assigned_item";
	public const string REGION_ATTACK_KNIGHT_ASSIGNED_LIST_KEY = "ui.popup.attack.knightImages";
	public const string REGION_ATTACK_OPP_DEF_LIST_ITEM = "ui.popup.attack.defence.assigned_item";
	public const string REGION_ATTACK_OPP_DEF_LIST_KEY = "ui.popup.attack.defenceImages";
	public const string REGION_ATTACK_BATTLE_PROGRESSION = "ui.popup.attack.battle.progression";
	public const string REGION_ATTACK_BATTLE_SUCCESS = "ui.popup.attack.battle.success";
	public const string REGION_PLAYER_TROPHIES = "game.ui.player.trophies";
    public const string REGION_ATTACK_NO_KNIGHTS = "game.popup.not_enough_knights";
    public const string REGION_ATTACK_BATTLE_REWARD_ITEM_LIST_KEY = "ui.popup.region.battle_reward.item_list";
    public const string REGION_ATTACK_BATTLE_REWARD_ITEM_LIST = "ui.popup.region.battle_reward.item";
    public const string REGION_ATTACK_BATTLE_REWARD_DESCRIPTION = "ui.popup.region.battle_reward.description";
    public const string REGION_ATTACK_BATTLE_REWARD_IMAGE = "game.ui.wheel.reward.image";
    //----
    public const string REGION_ATTACK_BATTTLE_PLAYER_RANK = "game.ui.region.playerRank";

    public const string REGION_ATTACK_WHEEL_UNIT_ITEM_LIST_KEY = "game.ui.wheel.playerUnits.item_list";
    public const string REGION_ATTACK_WHEEL_UNIT_ITEM_LIST = "game.ui.wheel.playerUnits.item";

    public const string REGION_ATTACK_WHEEL_SPIN = "game.ui.wheel.spin";
	public const string REGION_ATTACK_WHEEL_SPIN_COUNT = "game.ui.wheel.spinCount";
	public const string REGION_ATTACK_WHEEL_SLOT_COUNT = "game.ui.wheel.slotCount";
	public const string REGION_ATTACK_WHEEL_SPIN_TRIGGER = "game.ui.wheel.spin.trigger";
	public const string REGION_ATTACK_WHEEL_OPPONENT_POWER = "game.ui.wheel.power.opponent";
	public const string REGION_ATTACK_WHEEL_PLAYER_POWER = "game.ui.wheel.power.player";
	public const string REGION_ATTACK_WHEEL_OPP_KEEP = "game.ui.wheel.opponent.keep";
    public const string REGION_ATTACK_WHEEL_OPP_NAME = "game.ui.wheel.opponent.name";
    public const string REGION_ATTACK_WHEEL_OPP_TROPHIES = "game.ui.wheel.opponent.trophies";
	public const string REGION_ATTACK_WHEEL_PLAYER_KEEP = "game.ui.wheel.player.keep";
	public const string REGION_ATTACK_WHEEL_OPP_TOWER_ENABLE = "game.ui.wheel.opponent.tower.enable";
    public const string REGION_ATTACK_WHEEL_OPP_TOWER = "game.ui.wheel.opponent.tower";
    public const string REGION_ATTACK_WHEEL_METER = "game.ui.wheel.meter";
	public const string REGION_ATTACK_WHEEL_ATTACK = "game.ui.wheel.attack";
	public const string REGION_ATTACK_WHEEL_RELOAD = "game.ui.wheel.reload";
	public const string REGION_ATTACK_WHEEL_LOADING = "game.ui.wheel.loading";
	public const string REGION_ATTACK_WHEEL_BATTLERESULT = "game.ui.wheel.battleResult";
    public const string REGION_ATTACK_WHEEL_TOURNAMENT_END = "game.ui.wheel.tEnd";
    public const string REGION_ATTACK_WHEEL_ATTACKER_POWER = "game.ui.wheel.player.power";
    public const string REGION_ATTACK_WHEEL_DEFENDER_POWER = "game.ui.wheel.opponent.power";
    //Hero Card Popup UI Panel
    public static List<string> HERO_REWARD_IMAGE_PATHS = new List<string>() { "rewardImagePath_0", "rewardImagePath_1", "rewardImagePath_2" };
    public static List<string> HERO_REWARD_COUNT_PATHS = new List<string>() { "rewardCount_0", "rewardCount_1", "rewardCount_2" };

    public const string HERO_CARD_ID = "game.ui.hero.id";
    public const string HERO_CARD_IMAGE = "game.ui.hero.imagePath";
    public const string HERO_CARD_NAME = "game.ui.hero.displayName";
    public const string HERO_CARD_LEVEL = "game.ui.hero.level";
    public const string HERO_CARD_ATTACK_POWER = "game.ui.hero.attackPower";
    public const string HERO_CARD_SKILL_NAME = "game.ui.hero.skillName";
    public const string HERO_CARD_SKILL_ICON = "game.ui.hero.skillImage";
    public const string HERO_CARD_SKILL_DESCRIPTION = "game.ui.hero.skillDescription";
    public const string HERO_CARD_HP = "game.ui.hero.hp";
    public const string HERO_CARD_SKILL_MANA_COST = "game.ui.hero.manaCost";
    public const string HERO_COLLECTION_HIGHLIGHT = "game.ui.heroCollection.highlight";
    //Debug Panel
    public const string DEBUG_LEVELS_KEY = "ui.debug.level.items";
    public const string DEBUG_LEVELS_LIST_ITEM_KEY = "ui.debug.level_item";
    //Inbox UI Panel
    public const string INBOX_LIST_KEY = "game.ui.inbox.items";
    public const string INBOX_LIST_ITEM_KEY = "game.ui.inbox.items_list";
    public const string INBOX_REMAINING_TIME = "game.ui.inbox.remainingTime";
    //TC LOG UI Panel
    public const string TEAM_COMBAT_LOG_LIST_KEY = "game.ui.combatlog.items";
    public const string TEAM_COMBAT_LOG_LIST_ITEM_KEY = "game.ui.combatlog.items_list";
    public const string TEAM_COMBAT_LOG_REMAINING_TIME = "game.ui.combatlog.remainingTime";
    //Chat UI Panel
    public const string CHAT_LIST_KEY = "game.ui.chat.items";
    public const string CHAT_LIST_ITEM_KEY = "game.ui.chat.items_list";
    public const string CHAT_LIST_NEW_MESSAGE = "game.ui.chat.new_items";
    //Leaderboard UI Panel
    public const string LEADERBOARD_LIST_KEY = "game.ui.leaderboard.items";
    public const string LEADERBOARD_LIST_ITEM_KEY = "game.ui.leaderboard.items_list";
    //Tournament Panel
    public const string TOURNAMENT_END_MESSAGE = "game.ui.tournament.message";
    public const string TOURNAMENT_REWARD_IMAGE = "game.ui.tournament.image";
    public const string TOURNAMENT_LIST_KEY = "game.ui.tournament.items";
    public const string TOURNAMENT_LIST_ITEM_KEY = "game.ui.tournament.items_list";
    //Generic popup UI Panel
    public const string GENERIC_POPUP_TITLE = "ui.generic.popup.title";
    public const string GENERIC_POPUP_DESCRIPTION = "ui.generic.popup.description";
    //Locked chest UI
    public const string LOCKED_CHEST_LIST_KEY = "chest.unlock.items";
    public const string LOCKED_CHEST_LIST_ITEM_KEY = "chest.unlock.items_list";

    //Starter Pack UI Popup
    public const string STARTER_PACK_FETCH_ERROR = "game.ui.starter_pack.error";
    public const string STARTER_PACK_FETCH_PANEL = "game.ui.starter_pack.panel";
    public const string STARTER_PACK_ENABLED = "game.ui.starter_pack.enabled";
	public const string STARTER_PACK_TIME_PERC = "game.ui.starter_pack.time_perc";
	public const string STARTER_PACK_TIME_TEXT = "game.ui.starter_pack.time";
	public const string STARTER_PACK_PRICE = "game.ui.starter_pack.price";
	//TOKEN HUD Panel
	public const string TOKEN_SLIDER = "game.ui.player.tokens.slider";
	public const string TOKEN_AMOUNT = "game.ui.player.tokens";
	public const string TOKEN_TIMER = "game.ui.player.tokens_timer";
	public const string TOKEN_REFILL_BUTTON = "game.ui.player.tokens.refillButton";
	public const string TOKEN_REFILL_COST = "game.ui.player.tokens.refillCost";
	public const string TOKEN_NO_HERO = "game.ui.player.tokens.noHeroes";

    //Find Opponent UI Panel
    public const string CURR_PLAYER_NAME = "ui.game.find_opponent.player_name";
    public const string CURR_PLAYER_TROPHY_COUNT = "ui.game.find_opponent.player_trophies";
    public const string CURR_PLAYER_GOLD_COUNT = "ui.game.find_opponent.player_gold";
    public const string CURR_PLAYER_LEVEL = "ui.game.find_opponent.player_level";
    public const string CURR_PLAYER_KEEP_IMAGE = "ui.game.find_opponent.keep_image";

    public const string OPPONENT_PLAYER_NAME = "ui.game.find_opponent.opponent_name";
    public const string OPPONENT_PLAYER_TROPHY_COUNT = "ui.game.find_opponent.opponent_trophies";
    public const string OPPONENT_PLAYER_GOLD_COUNT = "ui.game.find_opponent.opponent_gold";
    public const string OPPONENT_PLAYER_LEVEL = "ui.game.find_opponent.opponent_level";
    public const string OPPONENT_PLAYER_KEEP_IMAGE = "ui.game.find_opponent.opponent_keep_image";

    //Player Skills UI Panel
    public const string PLAYER_SKILLS_LIST_KEY = "ui.game.battle.skills";
    public const string PLAYER_SKILLS_LIST_ITEM_KEY = "ui.game.battle.skills_list_items";
	public const string PLAYER_MANA_REFILL_AMOUNT = "ui.game.battle.skills_refill";

    //Crafting UI Panel
    public const string CRAFTING_ITEMS_LIST_KEY = "ui.game.crafting_list";
    public const string CRAFTING_ITEMS_LIST_ITEM_KEY = "ui.game.crafting_list_items";

    //Crafting Resource UI Panel
    public const string CRAFTING_RESOURCE_LIST_KEY = "ui.game.crafting_res_list";
    public const string CRAFTING_RESOURCE_LIST_ITEM_KEY = "ui.game.crafting_res_list_items";
    public const string CRAFTING_RESOURCE_LIST_BUY_KEY = "ui.game.crafting_res_list_buy";
    public const string CRAFTING_RESOURCE_LIST_BUY_ITEM_KEY = "ui.game.crafting_res_list_buy_items";

    /// <summary>
    /// These hold the same string values as the matching SHOP_ITEM_* constants, so a crafting state
    /// compares equal to the shop state with the same name.
    /// </summary>
    public const string CRAFTING_ITEM_UNLOCKED = "unlocked";
    public const string CRAFTING_ITEM_CANT_AFFORD = "cantAfford";
    public const string CRAFTING_ITEM_WAITING_FOR_UNLOCK = "waitingForUnlock";
    public const string CRAFTING_ITEM_LOCKED = "locked";


    public const string CRAFTING_ITEM_DETAILS_IMAGE = "ui.game.crafting.details_image";
    public const string CRAFTING_ITEM_DETAILS_NAME = "ui.game.crafting.details_name";
	public const string CRAFTING_ITEM_DETAILS_ENABLED = "ui.game.crafting.details_enabled";

	public const string CRAFTING_ITEM_BUTTON_ENABLED = "ui.game.crafting.button_enabled";
	public const string CRAFTING_ITEM_BUTTON_GOLD_COST = "ui.game.crafting.button_gold_cost";

	public const string CRAFTING_ITEMS_SLOTS_LIST_KEY = "ui.game.crafting_slots_list";
	public const string CRAFTING_ITEMS_SLOTS_LIST_ITEM_KEY = "ui.game.crafting_slots_list_items";

	public const string CRAFTING_DETAILS_STATE = "ui.game.crafting_details_state";
	public const string CRAFTING_DETAILS_TIME_COST = "ui.crafting.details_time_cost";
	public const string CRAFTING_SUBBAR_STATE = "ui.crafting.sub_bar_state";
	public const string CRAFTING_NUM_READY = "game.ui.crafting.numReady";

	public const string CRAFTING_NOTIFICATION_ENABLED = "game.ui.crafting.notification_enabled";
	public const string CRAFTING_AVAILABLE_STATE = "game.ui.crafting.enableButton";

    //HeroQuests UI Panel
    public const string HERO_QUESTS_ITEMS_LIST_KEY = "ui.game.hero_quest_list";
    public const string HERO_QUESTS_LIST_ITEM_KEY = "ui.game.hero_quest_list_items";
    public const string HERO_QUESTS_HEROES_LIST_KEY = "ui.game.hero_quest.hero_list";
    public const string HERO_QUESTS_HEROES_LIST_ITEM_KEY = "ui.game.hero_quest.hero_list_items";

	/// <summary>
	/// Service caches. They stay null until the matching lazy property below is first read, and the
	/// constructor resets them to null.
	/// </summary>
	private static DataProvider _dataProvider;
    private static GameConfig _gameConfig;
    private static BrataRen.Framework.GUI.GramGUI _gramGUI;

    /// <summary>
    /// Registers the new context as the static instance, replacing any earlier one. It also clears
    /// the three service caches so the next access fetches the services again from ServiceLocator.
    /// </summary>
    public UIDataContext(string id) : base(id)
    {
        instance = this;
        _dataProvider = null;
        _gameConfig = null;
        _gramGUI = null;
    }

    /// <summary>
    /// Stores the mana refill amount unchanged under PLAYER_MANA_REFILL_AMOUNT.
    /// </summary>
    public static void SetSkillRefillAmount(float amount)
    {
		instance.SetValue(PLAYER_MANA_REFILL_AMOUNT, amount);
	}

	/// <summary>
	/// The last context constructed. Static helpers that call SetValue or GetValue through this
	/// field throw NullReferenceException while it is still null.
	/// </summary>
	public static UIDataContext instance;

    //--------
    public static void LoadAllHeroQuestsIntoContext()
    {
        // Builds the hero quest list. Quests whose slot types are all "none" are always listed. If
        // any quest has a slot type other than "none", one such quest is added as well: the
        // player's saved affinity quest if there is one, or else a random pick.
        List<HeroQuest> questData = dataProvider.GetAllHeroQuests();

        // List.Find on strings returns null when nothing matches. A quest qualifies when it has at
        // least one "none" entry and no other entry, so slot types {"none"} qualify and {"none",
        // X} do not.
        List<HeroQuest> unlockedQuests = questData.FindAll(o => o.slotType.Find(q => q == "none") != null && o.slotType.Find(q => q!="none") == null);

        // Every quest with at least one entry other than "none" can be the extra quest, including
        // mixed lists such as {"none", X}.
        List<HeroQuest> allQuests = questData.FindAll(o => o.slotType.Find(q => q != "none") != null);
        

        if (allQuests.Count > 0)
        {
            PlayerHeroQuestObject playerAffinityQuest = dataProvider.GetExistingPlayerAffinityQuest();
            if (playerAffinityQuest != null)
            {
                // The saved affinity quest is looked up again by id, so the listed entry comes
                // from the provider's quest catalogue and not from the saved player object.
                unlockedQuests.Add(dataProvider.GetHeroQuestById(playerAffinityQuest.id));
            }
            else
            {
                // Random.Range with int arguments excludes the upper bound, so the index falls in
                // 0 to Count - 1. For example, three candidates give index 0, 1 or 2.
                unlockedQuests.Add(allQuests[UnityEngine.Random.Range(0, allQuests.Count)]);
            }
        }
        

        // The returned string is empty when the list is empty. Otherwise it reads
        // "root.0,root.1,...", with one path per loaded quest.
        string output = LoadObjectListIntoContext(unlockedQuests.ConvertAll<object>(item => item), HERO_QUESTS_LIST_ITEM_KEY);
        int index = 0;
        // This loop goes over all quests from the provider, not just the ones that were listed,
        // and passes each one to AddInProgressHeroQuest.
        foreach (HeroQuest quest in questData)
        {
            dataProvider.AddInProgressHeroQuest(quest);
            index++;
        }
        // The list key gets the extra true argument, the same as the crafting resource and shop
        // lists.
        instance.SetValue(HERO_QUESTS_ITEMS_LIST_KEY, output, true);

    }
    /// <summary>
    /// Builds the hero picker for a hero quest. It has two parts: heroes in the scene that are not
    /// already on a quest and that match the affinity, marked unlocked with their power, and every
    /// hero pedestal, marked locked with its charge progress. The combined list is sorted by
    /// descending power.
    /// </summary>
    public static void LoadAllHeroesForHeroQuestIntoContext(WorldController worldController, string affinity)
    {
        GameEntity[] listOfHeroesInScene = worldController.GetAllHeroesInScene();
        GameEntity[] listOfPedestalsInScene = worldController.GetAllHeroPedestalObjects(true);
        // The quest's own affinity is used only for the panel icon written at the end. Each hero's
        // affinity is looked up separately inside the loop.
        AffinityData questAffinity = dataProvider.GetAffinityData(affinity);
        List<HeroQuestHeroListData> questHeroListData = new List<HeroQuestHeroListData>();
        foreach (var heroInScene in listOfHeroesInScene)
        {
            HeroStatsIncresePerLevelData heroStats= dataProvider.GetHeroStatsIncresePerLevelData(heroInScene.gameObject.type);
            AffinityData heroAffinity = dataProvider.GetAffinityData(heroStats.heroAffinity);
            // Heroes whose type already appears in a quest object are left out completely,
            // whatever their affinity.
            if (!dataProvider.IsHeroWithTypeInQuestObject(heroInScene.gameObject.type))
            {
                // An affinity of "none" means no filter, so every free hero is listed. Otherwise
                // the hero's affinity string must equal the quest's affinity exactly.
                if ( affinity=="none" || heroStats.heroAffinity == affinity)
                {
                    HeroQuestHeroListData tempInstance = new HeroQuestHeroListData();
                    ObjectDataVO heroObject = dataProvider.GetObject(heroInScene.gameObject.id);
                    CombatData heroCombat = dataProvider.GetCombatData(heroInScene.gameObject.id);
                    tempInstance.id = heroObject.id;
                    tempInstance.type = heroObject.objectType;
                    tempInstance.imagePath = heroObject.imagePath;
                    tempInstance.uniqueId = heroInScene.gameObject.uniqueId;
                    // Power is computed from the combat data id through GetHeroPower, which levels
                    // the hero through its hut entity.
                    tempInstance.heroPower = GetHeroPower(worldController, heroCombat.id);
                    tempInstance.affinityPath= heroAffinity.iconPath;
                    tempInstance.state = UIDataContext.SHOP_ITEM_UNLOCKED;
                    questHeroListData.Add(tempInstance);
                }
            }
        }
        foreach(var pedestal in listOfPedestalsInScene)
        {
            HeroQuestHeroListData tempInstance = new HeroQuestHeroListData();
            ObjectDataVO pedestalObject = dataProvider.GetObject(pedestal.gameObject.id);
            // Unlike heroes, a pedestal entry takes its id from the entity's gameObject id and not
            // from the ObjectDataVO.
            tempInstance.id = pedestal.gameObject.id;
            tempInstance.type = pedestalObject.objectType;
            tempInstance.imagePath = pedestalObject.imagePath;
            tempInstance.isPedestal = true;
            tempInstance.uniqueId = pedestal.gameObject.uniqueId;
            tempInstance.state = UIDataContext.SHOP_ITEM_LOCKED;
            // The charge text reads "current/target". For example, 3 of 5 charges gives "3/5".
            tempInstance.stoneAmount = pedestal.heroPedestal.currentCharges + "/" + pedestal.heroPedestal.targetCharges;
            // Casting the current charge count to float makes the division floating-point. If the
            // counts are integers, 3 of 5 gives 0.6 instead of truncating to 0.
            tempInstance.stoneNormal = (float)pedestal.heroPedestal.currentCharges / pedestal.heroPedestal.targetCharges;
            questHeroListData.Add(tempInstance);
        }
        // Highest power comes first. Pedestal entries never set heroPower, so they are placed by
        // that field's default value.
        questHeroListData.Sort((HeroQuestHeroListData x, HeroQuestHeroListData y) =>
        {
            return -1 * x.heroPower.CompareTo(y.heroPower);
        });
        string output = LoadObjectListIntoContext(questHeroListData.ConvertAll<object>(item => item), HERO_QUESTS_HEROES_LIST_ITEM_KEY);
        instance.SetValue(HERO_QUESTS_HEROES_LIST_KEY, output);
        // This uses a literal key with no constant. It holds the quest affinity's icon path, not
        // any hero's.
        instance.SetValue("quest_panel_affinity", questAffinity.iconPath);
    }
    //Hero collection HUD button: highlighted while a hero can be improved
    public static void TryHighlightAnyHero(WorldController worldController)
    {
        // Recomputes the collection highlight from scratch. It becomes true as soon as one hero
        // qualifies, and false if none does, which also clears a highlight set earlier.
        bool highlight = false;
        foreach (GameEntity hero in worldController.GetAllHeroesInScene())
        {
            if (ShouldHighlightHero(hero, worldController))
            {
                highlight = true;
                break;
            }
        }
        instance.SetValue(HERO_COLLECTION_HIGHLIGHT, highlight);
    }

    /// <summary>
    /// Delegates to TryHighlightAnyHero with no separate gear check.
    /// </summary>
    public static void TryHighlightAnyHeroHasGear(WorldController worldController)
    {
        TryHighlightAnyHero(worldController);
    }

    /// <summary>
    /// Can only turn the highlight on. A hero that fails the check leaves the current value in
    /// place, so clearing is left to TryHighlightAnyHero.
    /// </summary>
    public static void TryHighlightHero(GameEntity hero, WorldController worldController)
    {
        if (ShouldHighlightHero(hero, worldController))
        {
            instance.SetValue(HERO_COLLECTION_HIGHLIGHT, true);
        }
    }

    /// <summary>
    /// Like TryHighlightHero, this can only set the highlight. It is triggered by having enough
    /// stones for the next star level.
    /// </summary>
    public static void TryHighlightHeroStone(GameEntity hero)
    {
        if (CanIncreaseHeroStarLevel(hero))
        {
            instance.SetValue(HERO_COLLECTION_HIGHLIGHT, true);
        }
    }

    /// <summary>
    /// Entities without a GameObject or HeroLevel component are rejected before the hero data is
    /// read. The HeroData is matched by comparing heroType with the entity's object type, and false
    /// is returned when there is no match.
    /// </summary>
    private static bool ShouldHighlightHero(GameEntity hero, WorldController worldController)
    {
        if (hero == null || !hero.hasGameObject || !hero.hasHeroLevel)
        {
            return false;
        }
        HeroData heroData = dataProvider.GetAllHeroesData().Find(h => h.heroType == hero.gameObject.type);
        return heroData != null && HeroHelpers.ShouldHighlightHero(hero, heroData, worldController, dataProvider);
    }

    /// <summary>
    /// Uses the same component guard as ShouldHighlightHero, then asks HeroHelpers whether the
    /// stone count covers the next star.
    /// </summary>
    private static bool CanIncreaseHeroStarLevel(GameEntity hero)
    {
        if (hero == null || !hero.hasGameObject || !hero.hasHeroLevel)
        {
            return false;
        }
        return HeroHelpers.HasStonesForNextStar(hero, dataProvider);
    }

    /// <summary>
    /// Finds the entity for the hero id through the hut lookup. Level, promotion, stars and gear
    /// all come from that entity's components.
    /// </summary>
    public static float GetHeroPower(WorldController worldController, string heroId)
    {
        GameEntity heroHut = worldController.GetEntitiyHutInSceneFast(heroId, true);
        // For an entity with a Hut component, the object type comes from the hut's harvestersId
        // object. Otherwise it comes from the entity's own gameObject id.
        string heroIdToLevelBy = heroHut.hasHut ? heroHut.hut.harvestersId : heroHut.gameObject.id;
        ObjectDataVO heroData = dataProvider.GetObject(heroIdToLevelBy);
        return dataProvider.GetHeroPower(heroData.objectType, heroHut.heroLevel.experience,
            heroHut.heroLevel.promotionLevel, heroHut.heroLevel.starLevel, heroHut.gearHolder.GetAllGearsId(true));
    }


	//Main Forge
	public static void SetCraftingDetailsImage(string imagePath)
	{
		// Image path for the forge details pane, passed through as given.
		instance.SetValue(CRAFTING_ITEM_DETAILS_IMAGE, imagePath);
	}

	public static void SetCraftingDetailsName(string name)
	{
		instance.SetValue(CRAFTING_ITEM_DETAILS_NAME, name);
	}

	public static void SetCraftingDetailsEnabled(bool enabled)
	{
		instance.SetValue(CRAFTING_ITEM_DETAILS_ENABLED, enabled);
	}

	public static void SetCraftingButtonEnabled(bool enabled)
	{
		instance.SetValue(CRAFTING_ITEM_BUTTON_ENABLED, enabled);
	}

	public static void SetCraftingButtonGoldCost(double cost)
	{
		instance.SetValue(CRAFTING_ITEM_BUTTON_GOLD_COST, cost);
	}

	public static void SetCraftingTimeCost(string time)
	{
		instance.SetValue(CRAFTING_DETAILS_TIME_COST, time);
	}

	/// <summary>
	/// The enum member name is stored, so the view gets a string such as the category's name and
	/// not its number.
	/// </summary>
	public static void SetCraftingSubbar(CraftingCategory type)
	{
		instance.SetValue(CRAFTING_SUBBAR_STATE, type.ToString());
	}

	public static void SetCraftingNumReadyText(string text)
	{
		instance.SetValue(CRAFTING_NUM_READY, text);
	}

	public static void SetCraftingNotificationEnabled(bool enabled)
	{
		instance.SetValue(CRAFTING_NOTIFICATION_ENABLED, enabled);
	}
    /// <summary>
    /// Adds display fields to each saved crafting slot (friendly time, image, progress) and then
    /// loads the slots as a list.
    /// </summary>
    public static void LoadAllCraftingSlotItems()
    {
        List<PlayerCraftingObject> slotData = dataProvider.GetAllSavedCraftingData();
        foreach (PlayerCraftingObject slot in slotData)
        {
			// remainingTime is read as seconds.
			TimeSpan elapsed = TimeSpan.FromSeconds(slot.remainingTime);
			// Only the Hours, Minutes and Seconds components are shown, so whole days are dropped.
			// For example, 3725 seconds shows "01:02:05", and 90000 seconds (1 day 1 hour) shows
			// "01:00:00".
			slot.remainTimeFriendly = string.Format("{0:D2}:{1:D2}:{2:D2}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
			slot.imagePath = dataProvider.GetObject(slot.id).imagePath;
			// The fraction of crafting time that has passed. For example, 30 seconds remaining out
			// of 120 gives 1 - 0.25 = 0.75.
			slot.lerpTime = 1 - (slot.remainingTime / slot.totalTime);
		}
        string output = LoadObjectListIntoContext(slotData.ConvertAll<object>(item => item), CRAFTING_ITEMS_SLOTS_LIST_ITEM_KEY);
        instance.SetValue(CRAFTING_ITEMS_SLOTS_LIST_KEY, output);
    }

    /// <summary>
    /// Loads the filtered, sorted recipes for a category and type and fills in each entry's image,
    /// state and gear score. It returns the same list so that callers can map a list path index
    /// back to its recipe.
    /// </summary>
    public static List<CraftingData> LoadAllCraftingItemsOfItemType(CraftingCategory category, CraftingType type, string gearIdFilter)
    {
        List<CraftingData> equipmentData = GetSortedCraftingItems(category, type, gearIdFilter);
        foreach (CraftingData item in equipmentData)
        {
			ObjectDataVO outputObject = dataProvider.GetObject(item.outputObjectId);
			// When outputObjectId resolves to an object, that object's id is used for the image
			// and the gear data. Otherwise the recipe's own id is used.
			ObjectDataVO data = dataProvider.GetObject(outputObject != null ? outputObject.id : item.id);
			GearData gear = dataProvider.GetGearData(outputObject != null ? outputObject.id : item.id);
			item.imagePath = data.imagePath;
			item.itemState = GetCraftingItemState(item);
			// The gear power is stored as text, in the default ToString format.
			item.gearScore = gear.gearPower.ToString();
		}
        string output = LoadObjectListIntoContext(equipmentData.ConvertAll<object>(item => item), CRAFTING_ITEMS_LIST_ITEM_KEY);
        instance.SetValue(CRAFTING_ITEMS_LIST_KEY, output);
		return equipmentData;
    }
    /// <summary>
    /// Builds the ingredient list for a recipe. Item ingredients come first, one row per distinct
    /// id with owned/required counts. Resource types follow, with owned amount against cost. Rows
    /// whose owned count is below the requirement get "invalidState".
    /// </summary>
    public static void LoadCraftingResourceList(CraftingData craftingData)
    {
        List<CraftingResourceData> resourceItems = new List<CraftingResourceData>();
        foreach (string required in craftingData.craftingItem)
        {
            ObjectDataVO requiredData = dataProvider.GetObject(required);
            if (resourceItems.Find(o => o.id == required) != null)
            {
                continue;
            }
            // A hero that already wears the item adds one to the owned count, even when no loose
            // copy exists.
            GameEntity otherEntity = GetHeroWithItemId(requiredData.id);
            int localResourceAmount= dataProvider.GetNumEntityWithId(requiredData.id);
            int otherEntityResourceAmount = (otherEntity != null ? 1 : 0);
            // The required count is the number of times the id appears. For example, an ingredient
            // list [A, A, B] requires 2 of A and 1 of B.
            int requiredAmount = craftingData.craftingItem.FindAll(o => o == required).Count;
            // If there are 1 loose copy and 1 copy on a hero against 2 required, the row shows
            // "2/2" with "validState". isFromKnight is set only when there are no loose copies and
            // a hero holds one, and in that case the image comes from that hero's hut harvestersId
            // object.
            CraftingResourceData resourceData = new CraftingResourceData()
            {
                id = requiredData.id,
                imagePath = requiredData.imagePath,
                itemCount = MergeKingdomUtils.GetFormattedValue("#.##", localResourceAmount + otherEntityResourceAmount) + "/" + MergeKingdomUtils.GetFormattedValue("#.##", requiredAmount),
                itemState = localResourceAmount + otherEntityResourceAmount < requiredAmount ? "invalidState" : "validState",
                isFromKnight = localResourceAmount == 0 ? otherEntity != null : false,
                isFromKnightImagePath = localResourceAmount == 0 && otherEntity != null ? dataProvider.GetObject(otherEntity.hut.harvestersId).imagePath : null,
            };
            resourceItems.Add(resourceData);
        }
        for (int i = 0; i < craftingData.requiredResource.Count; i++)
        {
            GameObjectType requiredType = craftingData.requiredResource[i];
            // The icon for a resource row is the level 1 object of that resource type.
            ObjectDataVO requiredData = dataProvider.GetObjectOfTypeAndLevel(requiredType, 1);
            CraftingResourceData resourceData = new CraftingResourceData()
            {
                id = requiredData.id,
                imagePath = requiredData.imagePath
            };
            // Costs are read by the same index as the resource types only when resourceCost has at
            // least as many entries. Otherwise every cost shows as 0. For example, two resource
            // types with costs [50] both show "/0".
            var otherResourceCost = craftingData.resourceCost.Count >= craftingData.requiredResource.Count ? craftingData.resourceCost[i] : 0;
            var resourceAmount = dataProvider.GetResourceOfTypeAmount(requiredType);
            resourceData.itemCount = MergeKingdomUtils.GetFormattedValue("#.##", resourceAmount) +
                "/" + MergeKingdomUtils.GetFormattedValue("#.##", otherResourceCost);
			// The comparison uses the raw amounts, not the "#.##" formatted text shown to the
			// player.
			resourceData.itemState = resourceAmount < otherResourceCost ? "invalidState" : "validState";
			resourceItems.Add(resourceData);
        }
        string output = LoadObjectListIntoContext(resourceItems.ConvertAll<object>(item => item), CRAFTING_RESOURCE_LIST_ITEM_KEY);
        // Passes the extra true argument with the list key.
        instance.SetValue(CRAFTING_RESOURCE_LIST_KEY, output, true);
    }
    /// <summary>
    /// Searches every gear holder's slots and returns the first hero whose slot holds the exact
    /// item id, or null when no hero holds it. Entities without a GearHolder component are skipped.
    /// </summary>
    public static GameEntity GetHeroWithItemId(string itemId)
    {
        List<Entitas.Entity> gearHolders = MergeKingdomUtils.GetAllGearHolders();
        foreach (GameEntity hero in gearHolders)
        {
            if (!hero.hasGearHolder)
                continue;
            foreach (GearSlot gear in hero.gearHolder.gearSlots)
            {
                if (gear.gearId == itemId)
                {
                    return hero;
                }
            }
        }
        return null;
    }

	/// <summary>
	/// True when any gear holder currently has this item in a slot.
	/// </summary>
	public static bool GetIsCraftingReqOnWarrior(string itemId)
	{
		return GetHeroWithItemId(itemId) != null;
	}

	/// <summary>
	/// Loads the list the caller built under the buy keys. The recipe argument plays no part in the
	/// output.
	/// </summary>
	public static void LoadMissingCraftingResourceList(CraftingData craftingData, List<CraftingResourceData> resourceObjects)
    {
        string output = LoadObjectListIntoContext(resourceObjects.ConvertAll<object>(item => item), CRAFTING_RESOURCE_LIST_BUY_ITEM_KEY);
        instance.SetValue(CRAFTING_RESOURCE_LIST_BUY_KEY, output);
    }
    /// <summary>
    /// Filters recipes by category and type, and by the tutorial flag: only tutorial recipes while
    /// a tutorial is active, only non-tutorial ones otherwise. The result is sorted by id.
    /// </summary>
    private static List<CraftingData> GetSortedCraftingItems(CraftingCategory category, CraftingType type, string gearIdFilter)
    {
        List<CraftingData> equipmentData = dataProvider.GetAllCraftingData();
		List<CraftingData> sortedEquipmentData = equipmentData.FindAll(o => {
			if (BrataRen.Framework.Tutorial.TutorialSystem.IsTutorialActive())
			{
				return o.category == category && o.type == type && o.isTutorialItem;
			}
			else
			{
				return o.category == category && o.type == type && !o.isTutorialItem;
			}
        });
        // A non-empty gearIdFilter replaces the filtered list with every recipe that has that id,
        // taken from the full catalogue, so category, type and tutorial filtering no longer apply.
        if (!string.IsNullOrEmpty(gearIdFilter))
        {
            sortedEquipmentData = equipmentData.FindAll(o => o.id == gearIdFilter);
        }
        // string.CompareTo uses a culture-sensitive comparison, so the order can differ from a
        // plain ordinal sort of the ids.
        sortedEquipmentData.Sort((CraftingData x, CraftingData y) =>
        {
            return x.id.CompareTo(y.id);
        });
        return sortedEquipmentData;
    }

	/// <summary>
	/// Checks in order: discovery prerequisites, then both gold and items. Missing prerequisites
	/// give "locked", and missing gold or items give "cantAfford". This method never returns the
	/// waiting-for-unlock state.
	/// </summary>
	public static string GetCraftingItemState(CraftingData craftingItem)
	{
		if (dataProvider.HasCraftingItemDiscoveryPreReqs(craftingItem.id))
		{
			if (dataProvider.HasGoldToCraftItem(craftingItem) &&
				dataProvider.HasAllRequiredItems(craftingItem))
			{
				return CRAFTING_ITEM_UNLOCKED;
			}
			else
			{
				return CRAFTING_ITEM_CANT_AFFORD;
			}
		}
		else
		{
			return CRAFTING_ITEM_LOCKED;
		}
	}
	//BOSS START
	public static void SetPlayerFindOpponentPanelData(string playerName, int playerTrophyCount, int playerGoldCount, int playerLevel, string keepImagePath)
	{
        // The five values for the player's side of the find-opponent panel, stored without
        // conversion.
        instance.SetValue(CURR_PLAYER_NAME, playerName);
        instance.SetValue(CURR_PLAYER_TROPHY_COUNT, playerTrophyCount);
        instance.SetValue(CURR_PLAYER_GOLD_COUNT, playerGoldCount);
        instance.SetValue(CURR_PLAYER_LEVEL, playerLevel);
        instance.SetValue(CURR_PLAYER_KEEP_IMAGE, keepImagePath);
	}

	public static void SetOpponentFindOpponentPanelData(string opponentName, int opponentTrophyCount, int opponentGoldCount, int opponentLevel, string keepImagePath)
	{
        // The opponent's side uses the same layout as the player's, under the opponent keys.
        instance.SetValue(OPPONENT_PLAYER_NAME, opponentName);
        instance.SetValue(OPPONENT_PLAYER_TROPHY_COUNT, opponentTrophyCount);
        instance.SetValue(OPPONENT_PLAYER_GOLD_COUNT, opponentGoldCount);
        instance.SetValue(OPPONENT_PLAYER_LEVEL, opponentLevel);
        instance.SetValue(OPPONENT_PLAYER_KEEP_IMAGE, keepImagePath);
    }
	/// <summary>
	/// Looked up from ServiceLocator on first read. If the lookup gives null, the cache stays null
	/// and the next read tries again.
	/// </summary>
	private static DataProvider dataProvider {
		get {
			if (_dataProvider == null)
			{
				_dataProvider = BrataRen.Framework.Services.ServiceLocator.Instance.GetService<DataProvider>();
			}
			return _dataProvider;
		}
	}

	/// <summary>
	/// Reading this also fetches the data provider. The config is cached after the first non-null
	/// result.
	/// </summary>
	private static GameConfig gameConfig
	{
		get
		{
			if (_gameConfig == null)
			{
				_gameConfig = dataProvider.GetGameConfig();
			}
			return _gameConfig;
		}
	}

	/// <summary>
	/// Fetched and cached the same way as the data provider, through ServiceLocator.
	/// </summary>
	private static BrataRen.Framework.GUI.GramGUI gramGUI
	{
		get
		{
			if (_gramGUI == null)
			{
				_gramGUI = BrataRen.Framework.Services.ServiceLocator.Instance.GetService<BrataRen.Framework.GUI.GramGUI>();
			}
			return _gramGUI;
		}
	}
	//END
	public static void UpdatePlayerExperience()
    {
        // The kingdom level is recalculated first so that SetPlayerExperience measures progress
        // against the updated level thresholds.
        dataProvider.CalculateKingdomLevel();
        PlayerData playerData = dataProvider.GetData<PlayerData>("playerData", null);
        SetPlayerExperience(playerData.experience);
    }

    /// <summary>
    /// Sets the image and title of the unlock popup for a newly discovered object.
    /// </summary>
    public static void SetDiscroveredItem(string imagePath, string name)
    {
		instance.SetValue(DISCOVERED_BUILDING_IMAGE_KEY, imagePath);
		instance.SetValue(DISCOVERED_BUILDING_TITLE_KEY, name);
	}
	/// <summary>
	/// Sets the level-up popup description text, unchanged.
	/// </summary>
	public static void SetLevelUpPopup(string description)
	{
        instance.SetValue(LEVEL_UP_DESCR_POPUP, description);
    }

    /// <summary>
    /// Works out the fill for the experience bar within the current level. Example: the current
    /// level needs 1000, the next needs 1500, and the player has 1200, which gives "200/500" and a
    /// fill of 0.4. At max level the fill stays 1 and the text reads "max". The level label is set
    /// in both branches.
    /// </summary>
    public static void SetPlayerExperience(int experience, BrataRen.Framework.DataBinding.UnityComponents.BindingExperienceData bindingExperienceData = null)
    {
        float currentValue = 1;
        if (!dataProvider.HasReachedMaxLevel())
        {
            double nextKingdomLevelExperience = dataProvider.GetExperienceRequired(dataProvider.GetPlayerLevel() + 1);
            double curKingdomLevelExperience = dataProvider.GetExperienceRequired(dataProvider.GetPlayerLevel());
            double curKingdomLevelProgress = experience - curKingdomLevelExperience;
            // If experience is below the current level's threshold, progress is clamped to 0 so
            // the bar does not go negative.
            if (curKingdomLevelProgress < 0)
                curKingdomLevelProgress = 0;
            double curKingdomLevelTotalExperience = nextKingdomLevelExperience - curKingdomLevelExperience;
            currentValue = (float)curKingdomLevelProgress / (float) curKingdomLevelTotalExperience;
			// F0 rounds to whole numbers, so fractional thresholds show as integers.
			instance.SetValue(PLAYER_EXP_TEXT_UI_KEY, string.Format("{0:F0}/{1:F0}", curKingdomLevelProgress, curKingdomLevelTotalExperience));
            instance.SetValue(PLAYER_LEVEL_UI_KEY, dataProvider.GetPlayerLevelForUI());
        }
        else
        {
            instance.SetValue(PLAYER_EXP_TEXT_UI_KEY, "max");
            instance.SetValue(PLAYER_LEVEL_UI_KEY, dataProvider.GetPlayerLevelForUI());
        }

        // A caller can pass its own data object and have currentValue written into it. Otherwise a
        // new one is created. Either way it is stored under the experience data key.
        bindingExperienceData = bindingExperienceData ?? new BrataRen.Framework.DataBinding.UnityComponents.BindingExperienceData();
        bindingExperienceData.currentValue = currentValue;
        instance.SetValue("game.ui.player.experience.data", bindingExperienceData);
    }

    public static void SetAvailableHarvesterActions(int current, int max)
    {
        // With 3 actions out of 5, the text reads "3/5" and the slider gets 0.6. The float cast
        // avoids integer division.
        instance.SetValue(AVAILABLE_HARVESTER_ACTIONS, string.Format("{0}/{1}", current, max));
        instance.SetValue(AVAILABLE_HARVESTER_ACTIONS_SLIDER, current / (float)max);
    }

    /// <summary>
    /// The timer text arrives already formatted and is stored unchanged.
    /// </summary>
    public static void SetAvailableHarvesterActionTimer(string formattedTimer)
    {
        instance.SetValue(AVAILABLE_HARVESTER_ACTIONS_TIMER, formattedTimer);
    }

    public static void SetBoostHarvesterAction(string displayText)
    {
        // Writing an empty string first gives two successive SetValue calls with different values,
        // even when displayText matches the text already stored.
        instance.SetValue(BOOST_HARVESTER_ACTIONS_TEXT, string.Empty);
        instance.SetValue(BOOST_HARVESTER_ACTIONS_TEXT, displayText);
    }

    /// <summary>
    /// Reads back the flag that SetAvailableHarvestersState last wrote.
    /// </summary>
    public static bool IsHarvesterHUDEnabled()
    {
        return instance.GetValue<bool>(HAS_HARVESTERS);
    }

    public static void SetAvailableHarvestersState(bool state)
    {
        instance.SetValue(HAS_HARVESTERS, state);
    }

    public static void SetAvailableSoftCurr(double amount)
    {
        // The amount is shown rounded up, through GetFormattedCeilingValue.
        instance.SetValue(PLAYER_SOFT_CURR_AMOUNT, MergeKingdomUtils.GetFormattedCeilingValue(amount));
        // The slider is only set when a positive capacity exists. This avoids dividing by zero and
        // otherwise leaves the slider at its last value. An amount above capacity gives a fraction
        // above 1.
        if (dataProvider.GetMaxSoftCurrCapacity() > 0)
        {
            instance.SetValue(PLAYER_SOFT_CURR_SLIDER, amount / dataProvider.GetMaxSoftCurrCapacity());
        }
    }

	public static void SetResourceAmount(GameObjectType type, double amount)
	{
		// For example, a type member named X is stored under "game.ui.player.X".
		string path = PLAYER_RES_CURR_AMOUNT + type.ToString();
        instance.SetValue(path, MergeKingdomUtils.GetFormattedCeilingValue(amount));
	}

	public static void SetAvailableHardCurr(double amount)
    {
        // Hard currency is rounded down, while soft currency is rounded up.
        instance.SetValue(PLAYER_HARD_CURR_AMOUNT, MergeKingdomUtils.GetFormattedFloorValue(amount));
    }

    public static void UpdateAvailableSoftCurrState()
    {
        // Soft currency visibility follows whether the shop is enabled, not any currency amount.
        instance.SetValue(HAS_PLAYER_SOFT_CURR, dataProvider.IsShopEnabled());
    }
    public static void UpdateNumPurchasableItems()
    {
        // The count is computed twice, once for the number and once for the notification flag.
        instance.SetValue(SHOP_NOTIFICATION, GetNumItemsAvailableForAllCategories());
        instance.SetValue(SHOP_NOTIFICATION_ENABLED, GetNumItemsAvailableForAllCategories() > 0);
    }

	public static void SetCastlePowerState(bool state)
    {
        instance.SetValue(HAS_CASTLEPOWER, state);
    }

	public static void UpdateShopAvailable()
	{
		// Enabled shop: (true, 0), so no coins are granted. Disabled shop: (false,
		// startCoinAmount), and the coin amount is ignored because coins are only added in the
		// isAvailable branch.
		SetShopAvailable(dataProvider.IsShopEnabled(),
						 dataProvider.IsShopEnabled() ? 0 : dataProvider.GetGameConfig().startCoinAmount);
	}

	public static void UpdateCraftingAvailable()
	{
		SetCraftingAvailable(dataProvider.IsCraftingEnabled());
	}

	public static void SetShopAvailable(bool isAvailable)
	{
		// The starting coins are granted only when the shop is being turned on and the provider
		// does not yet report it as enabled. Turning it on again gives 0.
		SetShopAvailable(isAvailable, isAvailable && !dataProvider.IsShopEnabled() ? gameConfig.startCoinAmount : 0);
	}

	/// <summary>
	/// Stores the HUD state first. When the shop is turned on and the provider does not report it
	/// as enabled, the timed items and their timer are reset before the coins are added. The shop
	/// and selection buttons share one flag, and the soft currency visibility is refreshed last.
	/// </summary>
	public static void SetShopAvailable(bool isAvailable, double initPlayerCoins)
    {
        dataProvider.SetShopHUDActiveState(isAvailable);
        if (isAvailable)
        {
            if (!dataProvider.IsShopEnabled())
            {
                dataProvider.ClearTimedShopItems();
                dataProvider.SetTimedShopItemsRemainingTime(0);

            }
            // Runs whenever isAvailable is true, including with an amount of 0.
            dataProvider.AddSoftCurrency(initPlayerCoins, false);
        }
        instance.SetValue(SHOP_AVAILABLE_STATE, isAvailable);
        instance.SetValue(SELECTION_AVAILABLE_STATE, isAvailable);
        UpdateAvailableSoftCurrState();
    }

	public static void SetCraftingAvailable(bool isAvailable)
	{
		// The tutorial is notified only on the change from disabled to enabled. This check has to
		// run before SetCraftingHUDActiveState updates the provider's state.
		if (!dataProvider.IsCraftingEnabled() && isAvailable)
		{
			BrataRen.Framework.Tutorial.TutorialSystem.Notify("enable_crafting");
		}
		dataProvider.SetCraftingHUDActiveState(isAvailable);
		instance.SetValue(CRAFTING_AVAILABLE_STATE, isAvailable);
	}
    /// <summary>
    /// Loads the quest object under the quest root, then rebuilds its reward list from the quest's
    /// loot data.
    /// </summary>
    public static void SetCurrUIQuestObject(QuestDataVO quest)
    {
        instance.LoadObjectIntoContext(CURR_UI_QUEST, quest);
        SetCurrQuestRewardList(quest);
    }

	/// <summary>
	/// The unique id is stored as a long and read back by GetCurrQuestObjectId.
	/// </summary>
	public static void SetCurrQuestObjectId(long uniqueId)
	{
		instance.SetValue(QUEST_PANEL_UNIQUE_ID, uniqueId);
	}

	public static long GetCurrQuestObjectId()
	{
		return instance.GetValue<long>(QUEST_PANEL_UNIQUE_ID);
	}

    public static void SetCurrQuestRewardList(QuestDataVO quest)
    {
        // Loot items and counts are read by the same index, so count[i] is the amount of item[i].
        LootDataVO lootData = dataProvider.GetLootDataForQuest(quest.id);
        // Builds "game.ui.quest.reward_item.0,...", one path per loot item. The per-index image
        // and amount keys below use these same paths.
        string output = BuildCommaSeparatedList(QUEST_REWARD_LIST_ITEM_KEY, lootData.item.Count);
        instance.SetValue(QUEST_REWARD_LIST_KEY, output);
        int index = 0;
        foreach (string item in lootData.item)
        {
            string rewardImagePath = "game.ui.quest.reward_item." + index.ToString() + ".imagePath";
            string rewardImageAmount = "game.ui.quest.reward_item." + index.ToString() + ".amount";
            instance.SetValue(rewardImagePath, dataProvider.GetObject(item).imagePath);
            // The amount text is "x" followed by the count, for example "x3".
            instance.SetValue(rewardImageAmount, string.Format("x{0}", lootData.count[index]));
            index++;
        } 
    }

    /// <summary>
    /// Stores an actor image under a path chosen by the caller.
    /// </summary>
    public static void SetCurrQuestActorImage(string path, string imgPath)
    {
        instance.SetValue(path, imgPath);
    }

    public static void SetCurrQuestActorList(string actorList)
    {
        instance.SetValue(QUEST_ACTORS_LIST_KEY, actorList);
    }
    
    //Quest UI Panel
    public static void SetCurrPlayerQuestPower(float playerPower, float questPower)
    {
        // The slider is player power divided by quest power. For example, 150 against 200 gives
        // 0.75, and stronger players get values above 1.
        instance.SetValue(CURR_PLAYER_POWER, playerPower);
        instance.SetValue(QUEST_POWER_SLIDER, playerPower/questPower);
    }

    public static void SetPlayerCanPerformQuest(bool canPerform)
    {
        instance.SetValue(QUEST_CAN_PERFORM, canPerform);
    }

    /// <summary>
    /// Reads the "id" child of the CURR_UI_QUEST root path.
    /// </summary>
    public static string GetSelectedQuestID()
    {
        return instance.GetValue<string>("game.ui.quest.id");
    }

    //Discovery Tree UI Panel
    public static string BuildCommaSeparatedList(string rootPath, int length)
    {
        // Gives the same path list format as LoadObjectListIntoContext without loading any
        // objects. For example, ("a", 3) gives "a.0,a.1,a.2", and a length of 0 or less gives an
        // empty string.
        if (length <= 0)
        {
            return string.Empty;
        }
        string output = string.Empty;
        for (int i = 0; i < length; i++)
        {
            output += rootPath + "." + i;
            if (i < length - 1)
            {
                output += ",";
            }
        }
        return output;
    }

    /// <summary>
    /// The first ten arguments are target paths and the last ten are their values, paired by
    /// position.
    /// </summary>
    public static void SetDiscoveryChainGroup(string previewPath, string isLockedPath, string namePath, string descriptionPath, string discProgressPath, string discProgressTextPath, string completePath, string discoverCountPath, string chainDataPath, string hasLockedItemPath,
        string previewImage, bool isLocked, string name, string description, float discoveryProgress, string discProgressText, bool isComplete, int discoverCount, DiscoveryChain chainData, bool hasLockedItem)
    {
        instance.SetValue(previewPath, previewImage);
        instance.SetValue(isLockedPath, isLocked);
        instance.SetValue(namePath, name);
        instance.SetValue(descriptionPath, description);
        instance.SetValue(discProgressPath, discoveryProgress);
        instance.SetValue(discProgressTextPath, discProgressText);
        instance.SetValue(completePath, isComplete);
        instance.SetValue(discoverCountPath, discoverCount);
        instance.SetValue(chainDataPath, chainData);
        instance.SetValue(hasLockedItemPath, hasLockedItem);
    }

    /// <summary>
    /// Stores the prepared path list of all discovery chains.
    /// </summary>
    public static void SetDiscoverAllChainsList(string chainList)
    {
        instance.SetValue(DISCOVERY_CHAINS_LIST_KEY, chainList);
    }

    public static void SetSelectedDiscoveryChainAndCount(DiscoveryChain chainData, int discoverCount)
    {
        // Example: 3 found out of 4 elements gives a progress of 0.75 and "3/4". A chain with no
        // elements gives 0/0 = NaN and counts as complete, because 0 >= 0.
        float discProgress = discoverCount / (float)chainData.elementsId.Count;
        instance.SetValue(DISCOVERY_CHAIN_PROGRESS, discProgress);
        instance.SetValue(DISCOVERY_CHAIN_PROGRESS_COMPLETE, discoverCount >= chainData.elementsId.Count);
        instance.SetValue(DISCOVERY_CHAIN_PROGRESS_TEXT, string.Format("{0}/{1}", discoverCount, chainData.elementsId.Count));
        instance.SetValue(DISCOVERY_CHAIN_DESCRIPTION, chainData.longDescription);
        instance.SetValue(DISCOVERY_CHAIN_UI, chainData);
        // The title path has the form "Summary/" followed by the chain's display name.
        SetDiscoveryTitlePath(string.Format("Summary/{0}", chainData.displayName));
    }
    
	/// <summary>
	/// Stores the discovery title path as given.
	/// </summary>
	public static void SetDiscoveryTitlePath(string path)
	{
		instance.SetValue(DISCOVERY_CHAIN_TITLE_PATH, path);
	}

	/// <summary>
	/// Replaces the selected chain object and leaves the progress fields unchanged.
	/// </summary>
	public static void SetSelectedDiscoveryChain(DiscoveryChain chainData)
    {
        instance.SetValue(DISCOVERY_CHAIN_UI, chainData);
    }

    /// <summary>
    /// Reads back the chain last stored under DISCOVERY_CHAIN_UI.
    /// </summary>
    public static DiscoveryChain GetSelectedDiscoveryChain()
    {
        return instance.GetValue<DiscoveryChain>(DISCOVERY_CHAIN_UI);
    }

    /// <summary>
    /// Stores the element path list of the selected chain.
    /// </summary>
    public static void SetDiscoverChainList(string chainList)
    {
        instance.SetValue(DISCOVERY_CHAIN_LIST_KEY, chainList);
    }

    /// <summary>
    /// Path arguments come first and the values follow in the same order, each path paired with one
    /// value.
    /// </summary>
    public static void SetDiscoverChainElement(
            string idPath, string imagePath, string displayNamePath, string descriptionPath,
                 string selectionButtonPath, string unlockButtonPath, string levelPath,
            string id, string image, string displayName, string description, bool selectionButton, bool unlockButton, string levelText)
    {
        instance.SetValue(idPath, id);
        instance.SetValue(imagePath, image);
        instance.SetValue(displayNamePath, displayName);
        instance.SetValue(descriptionPath, description);
        instance.SetValue(selectionButtonPath, selectionButton);
        instance.SetValue(unlockButtonPath, unlockButton);
        instance.SetValue(levelPath, levelText);
    }

    /// <summary>
    /// Only the object id is stored. The element's details are written separately by
    /// UpdateSelectedChainObject.
    /// </summary>
    public static void SetSelectedChainElement(string objectId)
    {
        instance.SetValue(DISCOVERY_SELECTED_ELEMENT, objectId);
    }

    public static string GetSelectedChainElementId()
    {
        return instance.GetValue<string>(DISCOVERY_SELECTED_ELEMENT);
    }

    /// <summary>
    /// The level is shown as "lvl " followed by the number, for example "lvl 3".
    /// </summary>
    public static void UpdateSelectedChainObject(ObjectDataVO objectData)
    {
        instance.SetValue(DISCOVERY_SELECTED_ELEMENT_TITLE, objectData.displayName);
        instance.SetValue(DISCOVERY_SELECTED_ELEMENT_DESCR, objectData.description);
        instance.SetValue(DISCOVERY_SELECTED_ELEMENT_IMAGE, objectData.imagePath);
        instance.SetValue(DISCOVERY_SELECTED_ELEMENT_LEVEL, string.Format("lvl {0}", objectData.level));
    }

    /// <summary>
    /// The text reads "discovered/total", for example "12/40".
    /// </summary>
    public static void SetTotalDiscoveredObjects(int discovered, int total)
    {
        instance.SetValue(DISCOVERY_TOTAL_OBJECTS, string.Format("{0}/{1}", discovered, total));
    }

    public static void SetTotalDiscoveredChains(int discovered, int total)
    {
        instance.SetValue(DISCOVERY_TOTAL_CHAINS, string.Format("{0}/{1}", discovered, total));
    }

    /// <summary>
    /// A count of zero shows empty text and turns the notification off. Any positive count shows
    /// the number and turns it on.
    /// </summary>
    public static void SetTotalDiscoveredLockedObjects(int total)
    {
        string output = string.Format("{0}", total == 0 ? string.Empty : total.ToString());
        instance.SetValue(DISCOVERY_TOTAL_LOCKED_OBJECTS, output);
        instance.SetValue("game.ui.discovery.notification", total > 0);
    }

    //Discovery HUD Panel
    public static void SetActiveJournalHUDButton(bool enable)
    {
        // Updates the view flag and the provider's saved state together.
        instance.SetValue(DISCVOERY_HUD_BUTTON_ENABLE, enable);
        dataProvider.SetJournalHUDActiveState(enable);
    }

    /// <summary>
    /// Clears the two known state flags, then sets the one that was asked for. A state name other
    /// than those two sets its own key, and that key is not cleared by later calls.
    /// </summary>
    public static void SetJournalHUDButtonState(string state)
    {
        instance.SetValue("game.ui.discovery.state.normal", false);
        instance.SetValue("game.ui.discovery.state.discover", false);
        instance.SetValue("game.ui.discovery.state." + state, true);
    }

    public static void SetVialOfKnowledge(float current, float total, int level, string name, string desription)
    {
        // Fill is current divided by total. If it goes past 1 before the maximum level, it resets
        // to 0. For example, 120/100 gives 1.2, which becomes 0, while at max level 1.2 is kept.
        bool reachedMaxLevel = dataProvider.HasReachedMaxKnowledgeLevel();
        float value = current / total;
        if (value >= 1f + Mathf.Epsilon && !reachedMaxLevel)
        {
            value = 0;
        }
        // Level 0 shows no text, max level shows "max", and otherwise the raw floats are shown,
        // for example "30/100".
        string valueString = level == 0 ? string.Empty : reachedMaxLevel ? "max" : string.Format("{0}/{1}", current, total);

        instance.SetValue(DISCOVERY_VIAL_KNOWLEDGE_AMOUNT_FILL, value);
        instance.SetValue(DISCOVERY_VIAL_KNOWLEDGE_AMOUNT_TEXT, valueString);
        instance.SetValue(DISCOVERY_VIAL_KNOWLEDGE_NAME, name);
        instance.SetValue(DISCOVERY_VIAL_KNOWLEDGE_DESC, desription);
        instance.SetValue(DISCOVERY_VIAL_KNOWLEDGE_LEVEL, level);
    }

    /// <summary>
    /// Four target paths followed by their four values, paired by position.
    /// </summary>
    public static void SetUIElementProperty(
            string resultImagePath, string resultQuantityPath, string iconPath, string descriptionPath,
            string resultImage, string quantityText, string iconImagePath, string description)
    {
        instance.SetValue(resultImagePath, resultImage);
        instance.SetValue(resultQuantityPath, quantityText);
        instance.SetValue(iconPath, iconImagePath);
        instance.SetValue(descriptionPath, description);
    }

    //Mission UI Panel
    public static void SetMissionHUD(
            string idPath, string iconPath, string textPath, string enableCounterPath,
            string id, string icon, string text, bool enableCounter,
            string progPath, float normProg, string progTextPath, string progText)
    {
        // Each path argument takes the value of the same role from the second group of arguments.
        instance.SetValue(iconPath, icon);
        instance.SetValue(textPath, text);
        instance.SetValue(idPath, id);
        instance.SetValue(enableCounterPath, enableCounter);
        instance.SetValue(progPath, normProg);
        instance.SetValue(progTextPath, progText);
    }
    /// <summary>
    /// Stores the selected mission id, which GetSelectedMissionDetailsId reads back.
    /// </summary>
    public static void SetSelectedMissionDetailsId(string missionId)
    {
        instance.SetValue(MISSION_SELECTED_DETAILS_ID, missionId);
    }
    public static string GetSelectedMissionDetailsId()
    {
        return instance.GetValue<string>(MISSION_SELECTED_DETAILS_ID);
    }
    /// <summary>
    /// Fills every field of the mission details popup in one call.
    /// </summary>
    public static void SetMissionSelectionPopup(string title, string description, string progression, string stateImage, string referenceImage, bool claim, float normProg)
    {
        instance.SetValue(MISSION_SELECTED_DETAILS_TITLE, title);
        instance.SetValue(MISSION_SELECTED_DETAILS_DESCR, description);
        instance.SetValue(MISSION_SELECTED_DETAILS_PROGR, progression);
        instance.SetValue(MISSION_SELECTED_DETAILS_STATE_IMAGE, stateImage);
        instance.SetValue(MISSION_SELECTED_DETAILS_REF_IMAGE, referenceImage);
        instance.SetValue(MISSION_SELECTED_DETAILS_CLAIM, claim);
        instance.SetValue(MISSION_SELECTED_DETAILS_NORM_PROG, normProg);
    }
    /// <summary>
    /// Image and amount for one loot row, at caller-chosen paths.
    /// </summary>
    public static void SetMissionSelectionLoot(string imagePath, string amountPath, string image, string amount)
    {
        instance.SetValue(imagePath, image);
        instance.SetValue(amountPath, amount);
    }

    public static void LoadAllInboxDataIntoContext(List<InboxMessageData> inboxMessageData)
    {
        // Keeps only the last 20 messages. For example, 25 messages give a start of 5 and a count
        // of 20, so messages 5 to 24 are kept. 8 messages give a start of 0 and a count of 8.
        int numToTake = Mathf.Clamp(inboxMessageData.Count - 20, 0, inboxMessageData.Count);
        var subSet = inboxMessageData.GetRange(numToTake, Mathf.Clamp(20, 0, inboxMessageData.Count));
        string output = LoadObjectListIntoContext(subSet.ConvertAll<object>(item => item), INBOX_LIST_ITEM_KEY);
        instance.SetValue(INBOX_LIST_KEY, output);
    }

	public static void LoadAllCombatLogDataIntoContext(List<InboxMessageData> inboxMessageData)
    {
        // The same trimming to the last 20 entries as for the inbox, applied to the combat log.
        int numToTake = Mathf.Clamp(inboxMessageData.Count - 20, 0, inboxMessageData.Count);
        var subSet = inboxMessageData.GetRange(numToTake, Mathf.Clamp(20, 0, inboxMessageData.Count));
        string output = LoadObjectListIntoContext(subSet.ConvertAll<object>(item => item), TEAM_COMBAT_LOG_LIST_ITEM_KEY);
        instance.SetValue(TEAM_COMBAT_LOG_LIST_KEY, output);
    }
    /// <summary>
    /// Each save is a plain string loaded as one list item.
    /// </summary>
    public static void LoadAllDebugSavesIntoContext(List<string> playerSavesData)
    {
        string output = LoadObjectListIntoContext(playerSavesData.ConvertAll<object>(item => item), DEBUG_LEVELS_LIST_ITEM_KEY);
        instance.SetValue(DEBUG_LEVELS_KEY, output);
    }

	/// <summary>
	/// Keeps discovered items of the category that are not locked and whose timedSlotNum equals
	/// slotNum. With the default of 0, only items with a timedSlotNum of 0 pass.
	/// </summary>
	private static List<ShopItemDataVO> GetShopItemsOfCategory(ShopItemCategory category, int slotNum = 0)
    {
        List<ShopItemDataVO> shopData = dataProvider.GetAllDiscoveredShopItems();
        List<ShopItemDataVO> sortedShopData = shopData.FindAll(o =>
        {
            string state = GetShopItemState(o);
            return o.shopCategory == category && state != UIDataContext.SHOP_ITEM_LOCKED && slotNum == o.timedSlotNum;
        });
       return  sortedShopData;
    }

    /// <summary>
    /// Weighted random pick. With weights 1 and 3, the total is 4. A roll of 2.5 passes the first
    /// item (running sum 1) and picks the second (running sum 4).
    /// </summary>
    private static ShopItemDataVO GetRandomShopItem(ShopItemCategory category, int slotNum)
    {
        List<ShopItemDataVO> shopData = GetShopItemsOfCategory(category, slotNum);
        if (shopData.Count == 0)
        {
            return null;
        }
        float totalWeight = 0;
        foreach (ShopItemDataVO item in shopData)
        {
            totalWeight += item.weight;
        }
        ShopItemDataVO randomItem = null;
        float random = UnityEngine.Random.Range(0f, totalWeight);
        totalWeight = 0;
        foreach (ShopItemDataVO item in shopData)
        {
            totalWeight += item.weight;
            // Items with a weight of 0 are never picked by the roll. If all weights are 0, no item
            // matches and the uniform fallback below is used.
            if (item.weight > 0 && totalWeight >= random)
            {
                randomItem = item;
                break;
            }
        }
        // Returns the result of Clone() on the pick, cast with "as", instead of the list entry
        // itself.
        return (randomItem ?? shopData[UnityEngine.Random.Range(0, shopData.Count)]).Clone() as ShopItemDataVO;
    }

    /// <summary>
    /// Builds the display list for a tab. Timed items come from the saved slots while their timer
    /// runs, and otherwise are rolled again. Other categories come from the discovered catalogue.
    /// All are filtered by AB test and sorted.
    /// </summary>
    private static List<ShopItemDataVO> GetSortedShopItems(ShopItemCategory category)
    {
        List<ShopItemDataVO> sortedShopData = new List<ShopItemDataVO>();
        if (category == ShopItemCategory.TIMED_ITEM)
        {
            // While the timer has time left, the saved slots are turned back into shop items with
            // their remaining stock.
            if (dataProvider.GetTimedShopItemsRemainingTime() > 0)
            {
                List<TimedShopSlotData> timedShopSlots = dataProvider.GetTimedShopSlotData();
                foreach (TimedShopSlotData slot in timedShopSlots)
                {
                    ShopItemDataVO shopItem = dataProvider.GetShopItemById(slot.shopItemId);
                    shopItem.timedItemRemaining = slot.numRemaining;
                    shopItem.slotNum = slot.slotNumber;
                    shopItem.remainingText = slot.numRemaining + " Left!";
                    shopItem.imagePath = dataProvider.GetObject(shopItem.objectToSpawn).imagePath;
                    sortedShopData.Add(shopItem);
                }
            }
            else
            {
                // Once the timer is over, the old slots are cleared and one new item is rolled for
                // each slot.
                dataProvider.ClearTimedShopItems();
                for (int i = 0; i < gameConfig.maxNumTimedObjectSlots; i++)
                {
                    // Candidates are looked up with timedSlotNum i + 1, and the slot is stored
                    // with index i.
                    ShopItemDataVO shopItem = GetRandomShopItem(category, i + 1);
                    if (shopItem != null)
                    {
                        // Random.Range with int arguments excludes the maximum. For example, a
                        // range of 2 to 5 gives 2, 3 or 4 units in stock.
                        int numAvaliable = UnityEngine.Random.Range(shopItem.stackValueRange.min, shopItem.stackValueRange.max);
                        dataProvider.SetTimedShopItemSlot(i, shopItem, numAvaliable);
                        // The refresh timer is set again for every slot that gets an item, always
                        // to the same value.
                        dataProvider.SetTimedShopItemsRemainingTime(gameConfig.timedShopRefresh);
                        shopItem.timedItemRemaining = numAvaliable;
                        shopItem.slotNum = i;
                        shopItem.remainingText = numAvaliable + " Left!";
                        shopItem.imagePath = dataProvider.GetObject(shopItem.objectToSpawn).imagePath;
                        sortedShopData.Add(shopItem);
                    }
                }
            }
        }
        else
        {
            sortedShopData = GetShopItemsOfCategory(category);
        }
		sortedShopData = sortedShopData.FindAll(item => item.IsInABTest());
		// Sorts ascending by GetShopItemStateSorter rank, then by castle unlock level when ranks
		// are equal.
		sortedShopData.Sort((ShopItemDataVO x, ShopItemDataVO y) =>
        {
            int sortValue = 0;
            sortValue = GetShopItemStateSorter(x).CompareTo(GetShopItemStateSorter(y));
            if (sortValue == 0) // This is simply to 'sort' the tab.
            {
                sortValue = x.castleLevelUnlock.CompareTo(y.castleLevelUnlock);
            }
            return sortValue;
        });
        // The chest tab is sorted again by cost, highest first. List.Sort is not stable, so the
        // earlier order among chests with the same cost can be lost.
        if (category == ShopItemCategory.CHEST)
        {
            sortedShopData.Sort((ShopItemDataVO x, ShopItemDataVO y) =>
            {
                return -1 * x.costAmount.CompareTo(y.costAmount);
            });
        }
        return sortedShopData;
    }

	public static List<ShopItemDataVO> LoadAllShopItemsOfItemType(ShopItemCategory category, List<ShopItemDataVO> shopItemListOverride = null)
    {
        // A non-empty override list is used as it is. Otherwise the tab is built by
        // GetSortedShopItems. The returned list follows the order of the loaded paths.
        List<ShopItemDataVO> shopItems = shopItemListOverride != null && shopItemListOverride.Count > 0 ? shopItemListOverride : GetSortedShopItems(category);
        string output = LoadObjectListIntoContext(shopItems.ConvertAll<object>(item => item), SHOP_LIST_ITEM_KEY);
        instance.SetValue(SHOP_LIST_KEY, output, true);
        return shopItems;
    }

	public static void SetCurrShopTabState(ShopItemCategory category)
	{
		// Stores the enum value itself, and GetCurrShopItemCategory reads it back with the same
		// type.
		instance.SetValue(SHOP_CURR_TAB_STATE, category);
	}

	public static ShopItemCategory GetCurrShopItemCategory()
	{
		return instance.GetValue<ShopItemCategory>(SHOP_CURR_TAB_STATE);
	}

	public static List<ShopItemDataVO> UpdateItemStatesForShopCategory(ShopItemCategory itemCategory, List<ShopItemDataVO> shopItemListOverride = null)
    {
        // Takes the list from the same source as LoadAllShopItemsOfItemType, because the values
        // are written by index and must land on the matching loaded paths.
        List<ShopItemDataVO> itemsInCategory = shopItemListOverride != null && shopItemListOverride.Count > 0 ? shopItemListOverride : GetSortedShopItems(itemCategory);
        if (itemsInCategory.Count > 0)
        {
            int index = 0;
            foreach (ShopItemDataVO item in itemsInCategory)
            {
                double cost = dataProvider.GetPurchaseCostOfObjectId(item.id);
                ObjectDataVO objectToSpawn = dataProvider.GetObject(item.objectToSpawn);
                // Items that cost nothing are skipped, but the index still advances so later items
                // keep their positions.
                if (cost > 0)
                {
                    // This equals SHOP_LIST_ITEM_KEY + "." + index, the path where
                    // LoadAllShopItemsOfItemType put this item.
                    string affectObjPath = "game.ui.shop.items_list." + index;
                    string itemState = GetShopItemState(item);
                    instance.SetValue(affectObjPath + ".currencyTypeGold", MergeKingdomUtils.GetFormattedCeilingValue(cost));
					instance.SetValue(affectObjPath + ".itemLevel", objectToSpawn.level);
                    instance.SetValue(affectObjPath + ".itemState", itemState);
                    instance.SetValue(affectObjPath + ".castleLevelUnlock", item.castleLevelUnlock);
                    instance.SetValue(affectObjPath + ".currencyIcon", item.currencyIcon);
                    // Category and slot number are read back from the item's loaded path, not from
                    // the item object.
                    ShopItemCategory category = instance.GetValue<ShopItemCategory>(affectObjPath + ".shopCategory");
                    if (category == ShopItemCategory.TIMED_ITEM)
                    {
                        int slotNum = instance.GetValue<int>(affectObjPath + ".slotNum");
                        List<TimedShopSlotData> timedShopSlots = dataProvider.GetTimedShopSlotData();
                        // Finds the saved slot that has the item's slot number, to refresh its
                        // remaining stock text.
                        TimedShopSlotData timedShopSlot = timedShopSlots.Find(o => o.slotNumber == slotNum);
                        item.remainingText = timedShopSlot.numRemaining + " Left!";
                        instance.SetValue(affectObjPath + ".remainingText", item.remainingText);
                    }
                }
                index++;
            }
        }
        // Recomputes the per-category badges and the total purchasable count after the item states
        // are refreshed.
        UpdateShopItemAmountNotifications();
		UpdateNumPurchasableItems();
		return itemsInCategory;
    }

	public static void ForceSetAllShopItemStates(ShopItemCategory itemCategory, string state)
	{
		// Indexes paths by the full, unfiltered category list, writing the same state to
		// "items_list.0" through "items_list.(count-1)".
		List<ShopItemDataVO> itemsInCategory = dataProvider.GetAllShopItemsOfCategory(itemCategory);
		if (itemsInCategory.Count > 0)
		{
			int index = 0;
			foreach (ShopItemDataVO item in itemsInCategory)
			{
				string affectObjPath = "game.ui.shop.items_list." + index;
				instance.SetValue(affectObjPath + ".itemState", state);
				index++;
			}
		}
	}
    /// <summary>
    /// Order of checks: castle level, then affordability, then, for timed items only, remaining
    /// stock in the slot. An unmet castle level gives "locked" before cost is looked at.
    /// </summary>
    public static string GetShopItemState(ShopItemDataVO shopItem)
    {
        if (dataProvider.HasSatisfiedCastleUnlockLevel(shopItem))
        {
            if (dataProvider.CanBuyShopItem(shopItem))
            {
                if (shopItem.shopCategory == ShopItemCategory.TIMED_ITEM)
                {
                    if (dataProvider.GetNumTimedObjectRemaining(shopItem.slotNum) <= 0)
                    {
                        return SHOP_ITEM_OUT_OF_STOCK;
                    }
                    else
                    {
                        return SHOP_ITEM_TIMED_UNLOCKED;
                    }
                }
                else
                {
                    return SHOP_ITEM_UNLOCKED;
                }
            }
            else
            {
                if (shopItem.shopCategory == ShopItemCategory.TIMED_ITEM)
                {
                    return SHOP_ITEM_TIMED_CANT_AFFORD;
                }
                return SHOP_ITEM_CANT_AFFORD;
            }
        }
        else
        {
            return SHOP_ITEM_LOCKED;
        }
    }

    /// <summary>
    /// Rank used by the shop sort, lowest first: 50 when the castle level is met but the item is
    /// not unlocked in the shop, 51 when unlocked and affordable, 52 when unlocked but
    /// unaffordable, and 60 when the castle level is not met.
    /// </summary>
    public static int GetShopItemStateSorter(ShopItemDataVO shopItem)
    {
        if (dataProvider.HasSatisfiedCastleUnlockLevel(shopItem))
        {
            if (dataProvider.HasUnlockedItemInShop(shopItem.id))
            {
                if (dataProvider.CanBuyShopItem(shopItem))
                {
                    return 51;
                }
                return 52;
            }
            return 50;
        }
        return 60;

    }

    /// <summary>
    /// Refreshes states for the tab that SetCurrShopTabState last stored.
    /// </summary>
    public static void UpdateItemStatesForSelectedTab()
    {
        UpdateItemStatesForShopCategory(GetCurrShopItemCategory());
    }

	public static int GetNumItemsAvailableForAllCategories()
    {
        int output = 0;
        // Adds up the categories whose underlying enum values are 0, 1 and 2.
        for (int i = 0; i <= 2; i++)
        {
			ShopItemCategory category = (ShopItemCategory)i;
            output += GetNumItemsAvailableForCategory(category);
        }
        return output;
    }

    public static int GetNumItemsAvailableForCategory(ShopItemCategory category)
    {
        List<ShopItemDataVO> shopData = dataProvider.GetAllDiscoveredShopItemsOfCategory(category);
        int output = 0;
        int index = 0;
		foreach (ShopItemDataVO shopItem in shopData)
        {
            string state = GetShopItemState(shopItem);
            double cost = dataProvider.GetPurchaseCostOfObjectId(shopItem.id);
            // The three conditions reduce to two cases: the waiting-for-unlock state at any cost,
            // or the unlocked state with a cost no higher than the soft currency. Timed states
            // never count.
            if ((cost <= dataProvider.GetSoftCurrency() && state == SHOP_ITEM_WAITING_FOR_UNLOCK) ||
                (cost <= dataProvider.GetSoftCurrency() && state == SHOP_ITEM_UNLOCKED) ||
                (cost > dataProvider.GetSoftCurrency() && state == SHOP_ITEM_WAITING_FOR_UNLOCK))
            {
                output++;
            }
            index++;
        }
        return output;
    }

    public static void UpdateShopItemAmountNotifications()
    {
        // Keys are built from each enum member's name. Each category is counted twice, once for
        // the flag and once for the number.
        instance.SetValue("game.ui.category.notification." + ShopItemCategory.BUILDING, GetNumItemsAvailableForCategory(ShopItemCategory.BUILDING) > 0);
        instance.SetValue("game.ui.category.notification." + ShopItemCategory.HERO, GetNumItemsAvailableForCategory(ShopItemCategory.HERO) > 0);
        instance.SetValue("game.ui.category.notification." + ShopItemCategory.ITEM, GetNumItemsAvailableForCategory(ShopItemCategory.ITEM) > 0);
        instance.SetValue("game.ui.category.notification." + ShopItemCategory.CHEST, GetNumItemsAvailableForCategory(ShopItemCategory.CHEST) > 0);

        instance.SetValue("game.ui.category." + ShopItemCategory.BUILDING, GetNumItemsAvailableForCategory(ShopItemCategory.BUILDING));
        instance.SetValue("game.ui.category." + ShopItemCategory.HERO, GetNumItemsAvailableForCategory(ShopItemCategory.HERO));
        instance.SetValue("game.ui.category." + ShopItemCategory.ITEM, GetNumItemsAvailableForCategory(ShopItemCategory.ITEM));
        instance.SetValue("game.ui.category." + ShopItemCategory.CHEST, GetNumItemsAvailableForCategory(ShopItemCategory.CHEST));
    }

    public static void SetSelectionPopupState(bool open)
    {
        instance.SetValue(SELECTION_POPUP_OPEN, open);
    }

    public static void SetSelectionPopupItemState(bool selected)
    {
        instance.SetValue(SELECTION_POPUP_SELECTED_ITEM, selected);
    }

    /// <summary>
    /// Fills the selection popup from one object. Its gold value chooses the action buttons, and
    /// its first element property, if any, fills the property row.
    /// </summary>
    public static void SetSelectedPopupInfo(ObjectDataVO objectData)
    {
        instance.SetValue(SELECTION_POPUP_IMAGE, objectData.imagePath);
        instance.SetValue(SELECTION_POPUP_DECR, objectData.shortDescription);
        instance.SetValue(SELECTION_POPUP_LEVEL, string.Format("(Level {0})", objectData.level));
        instance.SetValue(SELECTION_POPUP_TITLE, objectData.displayName);
        // A positive value shows sell with a price, a negative value shows neither sell nor trash,
        // and zero shows trash.
        if (objectData.goldValue > 0)
        {
            instance.SetValue(SELECTION_POPUP_SELL, true);
            instance.SetValue(SELECTION_POPUP_TRASH, false);
            instance.SetValue(SELECTION_POPUP_PRICE, MergeKingdomUtils.GetFormattedCeilingValue(objectData.goldValue));
        }
        else if (objectData.goldValue < 0)
        {
            instance.SetValue(SELECTION_POPUP_SELL, false);
            instance.SetValue(SELECTION_POPUP_TRASH, false);
        }
        else
        {
            instance.SetValue(SELECTION_POPUP_SELL, false);
            instance.SetValue(SELECTION_POPUP_TRASH, true);
        }
        instance.SetValue(SELECTION_POPUP_INFO, dataProvider.IsJournalEnabled());
        ElementUIProperty elementUIProperties = dataProvider.GetElementUIProperty(objectData.id);
		// The property row is shown only when the first icon entry exists and is not empty.
		// Missing image or quantity entries then fall back to empty strings.
		if (elementUIProperties != null && elementUIProperties.propertyIcon != null && elementUIProperties.propertyIcon.Count > 0 && !string.IsNullOrEmpty(elementUIProperties.propertyIcon[0]))
		{
			string resultImage = elementUIProperties.propertyImage.Count > 0 ? elementUIProperties.propertyImage[0] : string.Empty;
			string quantityText = elementUIProperties.propertyQuantity.Count > 0 ? elementUIProperties.propertyQuantity[0] : string.Empty;
			string iconImage = elementUIProperties.propertyIcon.Count > 0 ? elementUIProperties.propertyIcon[0] : string.Empty;
			instance.SetValue(SELECTION_POPUP_PROPERTY_ICON, iconImage);
			instance.SetValue(SELECTION_POPUP_PROPERTY_QUANTITY, quantityText);
			instance.SetValue(SELECTION_POPUP_PROPERTY_RESULT_IMAGE, resultImage);
			instance.SetValue(SELECTION_POPUP_PROPERTY, true);
		}
        else
        {
            instance.SetValue(SELECTION_POPUP_PROPERTY, false);
        }
    }

    public static void SetSelectedPopupConfirmation(bool enable)
    {
        instance.SetValue(SELECTION_POPUP_CONFIRMATION, enable);
    }

	/// <summary>
	/// Seven target paths, then the values for this ingredient.
	/// </summary>
	public static void SetRecipeIngredient(string imagePath, string amountPath, string completePath, string enablePath, string disablePath, string progressPath, string ingredientPath,
			string image, string amount, float progress, bool complete, bool enable, ObjectDataVO objectData)
    {
        instance.SetValue(imagePath, image);
        instance.SetValue(amountPath, amount);
        instance.SetValue(completePath, complete);
		// A completed ingredient turns off both the enable and the disable flags. Otherwise
		// exactly one of them is true, depending on enable.
		instance.SetValue(enablePath, enable && !complete);
		instance.SetValue(disablePath, !enable && !complete);
		instance.SetValue(progressPath, progress);
        instance.SetValue(ingredientPath, objectData);
    }

    /// <summary>
    /// The gold cost is shown rounded down, and the cost flag is true only for a cost above 0.
    /// </summary>
    public static void SetRecipeContextUI(string displayName, int level, bool complete, int goldCost, string formattedCooldown)
    {
        instance.SetValue(RECIPE_OBJECT_INFO, displayName);
        instance.SetValue(RECIPE_COMPLETE, complete);
        instance.SetValue(RECIPE_GOLD_COST, MergeKingdomUtils.GetFormattedFloorValue(goldCost));
		instance.SetValue(RECIPE_HAS_GOLD_COST, goldCost > 0);
        instance.SetValue(RECIPE_COOLDOWN, formattedCooldown);
    }

	//Level Up Popup UI Panel
	public static void DisableAllLevelUpItems()
	{
		// Three level-up item slots, 0 to 2, are hidden here.
		for (int i = 0; i < 3; i++)
		{
			string affectObjPath = LEVEL_UP_INFO_ITEM_ENABLED + "." + i;
			instance.SetValue(affectObjPath, false);
		}
	}

	public static void SetLevelUpDialogText(List<string> textItems)
    {
		// Empty entries are skipped but keep their index, so text i always goes to slot i. Slots
		// with no text keep their previous enabled flag.
		for (int i = 0; i < textItems.Count; i++)
		{
			if (string.IsNullOrEmpty(textItems[i]))
			{
				continue;
			}
			string affectObjPath = LEVEL_UP_INFO_TEXT + "." + i;
			instance.SetValue(affectObjPath, textItems[i]);
			//Set enabled to true
			affectObjPath = LEVEL_UP_INFO_ITEM_ENABLED + "." + i;
			instance.SetValue(affectObjPath, true);
		}
    }

    public static void SetLevelUpDialogImages(List<string> imageItems)
    {
		// Sets images only. Unlike the text method, it does not touch the enabled flags.
		for (int i = 0; i < imageItems.Count; i++)
		{
			if (string.IsNullOrEmpty(imageItems[i]))
			{
				continue;
			}
			string affectObjPath = LEVEL_UP_INFO_IMAGE + "." + i;
			instance.SetValue(affectObjPath, imageItems[i]);
		}
    }

    public static void SetRegionAttackPopupState(RegionMapPopupState state)
    {
        // BATTLERESULT leaves the attack flag as it was. Every other state clears it before the
        // chosen flag is set.
        if (!state.Equals(RegionMapPopupState.BATTLERESULT))
        {
            instance.SetValue(REGION_ATTACK_WHEEL_ATTACK, false);
        }
        instance.SetValue(REGION_ATTACK_WHEEL_LOADING, false);
        instance.SetValue(REGION_ATTACK_WHEEL_RELOAD, false);
        instance.SetValue(REGION_ATTACK_WHEEL_BATTLERESULT, false);
        instance.SetValue(REGION_ATTACK_WHEEL_TOURNAMENT_END, false);
        switch (state)
        {
            case RegionMapPopupState.ATTACK:
                instance.SetValue(REGION_ATTACK_WHEEL_ATTACK, true);
                break;
            case RegionMapPopupState.RELOAD:
                instance.SetValue(REGION_ATTACK_WHEEL_RELOAD, true);
                break;
            case RegionMapPopupState.LOADING:
                instance.SetValue(REGION_ATTACK_WHEEL_LOADING, true);
                break;
            case RegionMapPopupState.BATTLERESULT:
                instance.SetValue(REGION_ATTACK_WHEEL_BATTLERESULT, true);
                break;
            case RegionMapPopupState.TOURNAMENT_END:
                instance.SetValue(REGION_ATTACK_WHEEL_TOURNAMENT_END, true);
                break;
            default:
                break;
        };
    }

    public static void PopulateRegionAttackPanel(MemberDetails memberDetails)
    {
        instance.SetValue(REGION_ATTACK_PLAYER_NAME, memberDetails.name);
        instance.SetValue(REGION_ATTACK_TROPHIES, memberDetails.trophiesReward);
        // The reward is 10% of trophiesReward, truncated. For example, 57 gives 5. The trophies
        // key gets the full trophiesReward value.
        instance.SetValue(REGION_ATTACK_TROPHIES_REWARD, (int)(memberDetails.trophiesReward * 0.1f));
        instance.SetValue(REGION_ATTACK_PROTECTION_TIME, "protection time: " + memberDetails.protectionTime);
        instance.SetValue(REGION_ATTACK_DEFENCE, memberDetails.defence);
    }

    /// <summary>
    /// Five target paths, then their five values, paired by position.
    /// </summary>
    public static void UpdateKnightAssignmentRegionAttackPanel(string knightIdPath, string availableKnightsPath, string attackPowerPath, string imagePath, string canAssignPath, string knightId, int availableKnights, int attackPower, string image, bool canAssign)
    {
        instance.SetValue(knightIdPath, knightId);
        instance.SetValue(availableKnightsPath, availableKnights);
        instance.SetValue(attackPowerPath, attackPower);
        instance.SetValue(imagePath, image);
        instance.SetValue(canAssignPath, canAssign);
    }

    /// <summary>
    /// Stores the path list of the knights that can be assigned.
    /// </summary>
    public static void SetAvailableKnights(string knightList)
    {
        instance.SetValue(REGION_ATTACK_KNIGHTS_LIST_KEY, knightList);
    }

    /// <summary>
    /// Stores the total power assigned, as an int.
    /// </summary>
    public static void SetAssignedKnightPower(int power)
    {
        instance.SetValue(REGION_ATTACK_KNIGHT_POWER, power);
    }

    public static void SetWinningPercentage(float percentage)
    {
        // The text is truncated to whole percent. For example, 0.756 shows "75%", while the raw
        // fraction is stored separately.
        instance.SetValue(REGION_ATTACK_WIN_PERCENTAGE_TEXT, (int)(percentage * 100) + "%");
        instance.SetValue(REGION_ATTACK_WIN_PERCENTAGE, percentage);
    }

    /// <summary>
    /// Thirteen target paths, then their thirteen values. The limited purchase amount is shown as
    /// "n Left".
    /// </summary>
    public static void SetCurrencyItem(
       string idPath, string imagePath, string titlePath, string priceTextPath, string amountPath, string dealTextPath,
            string amountIconPath, string enableAmountIconPath, string priceIconPath, string enablePriceIconPath,
       string enableDealPath, string isLimitedPath, string limitedPurchaseAmountPath,
       string id, string image, string title, string priceText, int amount, string dealText, string amountIcon, bool enableAmountIcon, string priceIcon, bool enablePriceIcon, bool enableDeal, bool isLimited, int limitedPurchaseAmount)
    {
        instance.SetValue(idPath, id);
        instance.SetValue(imagePath, image);
        instance.SetValue(titlePath, title);
        instance.SetValue(priceTextPath, priceText);
        instance.SetValue(amountPath, amount);
        instance.SetValue(dealTextPath, dealText);
        instance.SetValue(amountIconPath, amountIcon);
        instance.SetValue(enableAmountIconPath, enableAmountIcon);
        instance.SetValue(priceIconPath, priceIcon);
        instance.SetValue(enablePriceIconPath, enablePriceIcon);
        instance.SetValue(enableDealPath, enableDeal);
        instance.SetValue(isLimitedPath, isLimited);
        instance.SetValue(limitedPurchaseAmountPath, string.Format("{0} Left", limitedPurchaseAmount));
    }

    public static void SetRegionWheelAttackPower(float playerPower, float opponentPower)
    {
        // The player's power as a percentage of the opponent's, clamped to 0 to 100. For example,
        // 80 against 100 gives 80, and 150 against 100 gives 100.
        instance.SetValue(REGION_ATTACK_WHEEL_PLAYER_POWER, Mathf.Clamp(playerPower / opponentPower * 100f, 0, 100));
    }

    public static string LoadObjectListIntoContext(List<object> objects, string rootPath)
    {
        // An empty list loads nothing and returns an empty string.
        if (objects.Count <= 0)
        {
            return string.Empty;
        }
        // Items are loaded under rootPath first. The string built afterwards names the same paths,
        // "rootPath.0" to "rootPath.(n-1)", joined by commas.
        instance.LoadObjectsIntoContext(rootPath, objects.ToArray());
        string output = string.Empty;
        for (int i = 0; i < objects.Count; i++)
        {
            output += rootPath + "." + i;
            if (i < objects.Count - 1)
            {
                output += ",";
            }
        }
        return output;
    }

    /// <summary>
    /// Makes the button of each item of a list loaded under rootPath call onClick with its item.
    /// </summary>
    public static void OnListItemButtons<T>(string rootPath, List<T> items, Action<T> onClick)
    {
        // Registers one binding event per list index and copies the item into a local variable so
        // that each closure keeps its own item.
        for (int i = 0; i < items.Count; i++)
        {
            T item = items[i];
            instance.RegisterOnComponentBindingEvent(rootPath + "." + i, (BrataRen.Framework.DataBinding.UnityComponents.ComponentBinding binding) =>
            {
                UnityEngine.UI.Button button = binding.GetComponent<UnityEngine.UI.Button>();
                // Removing the earlier listeners first means that binding again replaces the click
                // handler instead of adding a second one.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => onClick(item));
            });
        }
    }
}
