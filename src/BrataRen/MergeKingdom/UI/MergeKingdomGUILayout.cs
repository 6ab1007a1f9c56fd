/*
 * What the game's panels hold, standing in for the GUI prefabs (engine assets, not written): for
 * each panel id its text views bound to the UI data context and its lists; the buttons are made by
 * the panels' controllers. Panels whose controller makes none get a back button here.
 */
using System;
using BrataRen.Framework.DataBinding.UnityComponents;
using BrataRen.Framework.GUI;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.DataBinding.UnityComponents;
using BrataRen.MergeKingdom.UI.Controller;

namespace BrataRen.MergeKingdom.UI
{
    public static class MergeKingdomGUILayout
    {
        /// <summary>
        /// Every panel builder below gets that panel's view and attaches its bindings, all reading
        /// from the one context passed in. Each string view id has to match a view of that panel,
        /// since GetView looks the views up by id.
        /// </summary>
        public static void Register(GramGUI gramGUI, UIDataContext context)
        {
            // Pairs a GUI state name with a panel id: the default state with the top bar, and the
            // hero equipment state with the hero card.
            gramGUI.RegisterState(GramGUI.DEFAULT_STATE, "top_bar");
            gramGUI.RegisterState("hero_equipment_panel", "hero_card");

            gramGUI.RegisterPanel("top_bar", panel =>
            {
                AddText(panel, context, "level", UIDataContext.PLAYER_LEVEL_UI_KEY);
                AddText(panel, context, "experience", UIDataContext.PLAYER_EXP_TEXT_UI_KEY);
                AddText(panel, context, "softCurrency", UIDataContext.PLAYER_SOFT_CURR_AMOUNT);
                AddText(panel, context, "hardCurrency", UIDataContext.PLAYER_HARD_CURR_AMOUNT);
                AddText(panel, context, "totalPower", TotalPowerIndicatorHUDController.TOTAL_POWER);
                AddText(panel, context, "heroCollectionHighlight", UIDataContext.HERO_COLLECTION_HIGHLIGHT);
                // The last arguments are the field names each mission list item shows, here its
                // text and its progress text.
                AddList(panel, context, "listComponentBindingRect", UIDataContext.MISSION_HUD_LIST_KEY, typeof(ListItemComponentBinding), "text", "progresstext");
            });

            gramGUI.RegisterPanel("hero_collection_panel", panel =>
            {
                // These paths are written as literals rather than constants, so they must match
                // exactly the keys under which the values are set.
                AddText(panel, context, "heroesCount", "game.ui.context.heroesCountText");
                AddText(panel, context, "heroesPower", "game.ui.context.heroesPowerText");
                AddList(panel, context, "heroesCollection", "game.ui.context.heroesCollection", typeof(HeroCollectionCardItemComponentBinding), "state", "heroPowerRatingText", "heroStoneCountText");
            });

            gramGUI.RegisterPanel("hero_card", panel =>
            {
                AddText(panel, context, "heroName", UIDataContext.HERO_CARD_NAME);
                AddText(panel, context, "heroLevel", UIDataContext.HERO_CARD_LEVEL);
                AddText(panel, context, "heroExperience", "game.ui.hero.experience");
                AddText(panel, context, "heroPower", "game.ui.hero.power");
                AddText(panel, context, "heroAttack", UIDataContext.HERO_CARD_ATTACK_POWER);
                AddText(panel, context, "heroHp", UIDataContext.HERO_CARD_HP);
                AddText(panel, context, "heroStarLevel", "game.ui.hero.starLevel");
                AddText(panel, context, "heroStones", "game.ui.hero.stoneAmount");
                AddText(panel, context, "heroStarUpEnabled", "game.ui.hero.stoneEnable");
                AddText(panel, context, "heroPromotionLevel", "game.ui.hero.promotionLevel");
                AddText(panel, context, "heroPromotionEnabled", "game.ui.hero.promotion.enabled");
                AddText(panel, context, "heroUpgrade", "game.ui.hero.upgrade.text");
                // Three gear slots: slot 0 binds view "heroGear0" to "game.ui.hero.0.state", up to
                // slot 2.
                for (int slot = 0; slot < 3; slot++)
                {
                    AddText(panel, context, "heroGear" + slot, "game.ui.hero." + slot + ".state");
                }
            });

            gramGUI.RegisterPanel("crafting_buy_resources", panel =>
            {
                AddText(panel, context, "buyResourcesCost", "ui.crafting.buy_resource_cost");
                AddList(panel, context, "buyResourcesList", UIDataContext.CRAFTING_RESOURCE_LIST_BUY_KEY, typeof(ListItemComponentBinding), "id", "missing");
            });

            gramGUI.RegisterPanel("crafting_panel_popup", panel =>
            {
                AddList(panel, context, "craftingItems", UIDataContext.CRAFTING_ITEMS_LIST_KEY, typeof(CraftingItemListBinding), "id", "itemState");
                AddList(panel, context, "craftingSlots", UIDataContext.CRAFTING_ITEMS_SLOTS_LIST_KEY, typeof(ListItemComponentBinding), "id", "remainTimeFriendly");
            });

            gramGUI.RegisterPanel(LevelUpPopupController.PANEL_ID, panel =>
            {
                AddText(panel, context, "levelUpLevel", LevelUpPopupController.LEVEL_UP_LEVEL);
                // Builds "levelUpText0" to "levelUpText2", each bound to LEVEL_UP_INFO_TEXT
                // followed by ".0", ".1" or ".2".
                for (int i = 0; i < 3; i++)
                {
                    AddText(panel, context, "levelUpText" + i, UIDataContext.LEVEL_UP_INFO_TEXT + "." + i);
                }
            });

            gramGUI.RegisterPanel(ShopPanelController.PANEL_ID, panel =>
            {
                // Shows the tab state that ShopPanelController sets through SetCurrShopTabState
                // when a tab is picked and when the panel appears.
                AddText(panel, context, "shopTab", UIDataContext.SHOP_CURR_TAB_STATE);
                // Each shop list item shows its id, its state and its currency field.
                AddList(panel, context, "shopItems", UIDataContext.SHOP_LIST_KEY, typeof(ListItemComponentBinding), "id", "itemState", "currencyTypeGold");
            });

            gramGUI.RegisterPanel(ShopPanelController.CURRENCY_PANEL_ID, panel =>
            {
                // Shows the values ShowCurrencyPanel writes: the store item type's name and the
                // missing amount, already clamped to at least 0.
                AddText(panel, context, "currencyShopType", ShopPanelController.CURRENCY_SHOP_TYPE);
                AddText(panel, context, "currencyShopMissing", ShopPanelController.CURRENCY_SHOP_MISSING);
            });

            gramGUI.RegisterPanel(TeamSelectionPanelController.PANEL_ID, panel =>
            {
                // Filled by TeamSelectionPanelController.OnAppear with the comma-joined hero
                // entries.
                AddText(panel, context, "teamHeroes", TeamSelectionPanelController.TEAM_HEROES);
            });

            gramGUI.RegisterPanel("mission_details", panel =>
            {
                AddText(panel, context, "missionId", UIDataContext.MISSION_SELECTED_DETAILS_ID);
                AddText(panel, context, "missionTitle", UIDataContext.MISSION_SELECTED_DETAILS_TITLE);
                AddText(panel, context, "missionDescription", UIDataContext.MISSION_SELECTED_DETAILS_DESCR);
                AddText(panel, context, "missionProgress", UIDataContext.MISSION_SELECTED_DETAILS_PROGR);
                AddText(panel, context, "missionStateImage", UIDataContext.MISSION_SELECTED_DETAILS_STATE_IMAGE);
                AddText(panel, context, "missionReferenceImage", UIDataContext.MISSION_SELECTED_DETAILS_REF_IMAGE);
                AddList(panel, context, "missionLoot", UIDataContext.MISSION_SELECTED_LOOT_LIST_KEY, typeof(ListItemComponentBinding), "imagePath", "amount");
                // A click on this button pops the top node, the same thing the controllers' close
                // buttons do.
                AddBackButton(panel, "missionDetailsClose");
            });

            gramGUI.RegisterPanel(HeroQuestPanelController.PANEL_ID, panel =>
            {
                AddList(panel, context, "heroQuests", UIDataContext.HERO_QUESTS_ITEMS_LIST_KEY, typeof(ListItemComponentBinding), "displayName", "requiredPower");
                // Like the hero collection paths, this key is a literal that must match where it
                // is written.
                AddText(panel, context, "heroQuestAffinity", "quest_panel_affinity");
                AddList(panel, context, "heroQuestHeroes", UIDataContext.HERO_QUESTS_HEROES_LIST_KEY, typeof(ListItemComponentBinding), "id", "heroPower", "state", "stoneAmount");
                AddText(panel, context, "heroQuestState", HeroQuestPanelController.QUEST_STATE);
                AddText(panel, context, "heroQuestTime", HeroQuestPanelController.QUEST_TIME);
                AddText(panel, context, "heroQuestTeam", HeroQuestPanelController.TEAM);
                AddText(panel, context, "heroQuestTeamPower", HeroQuestPanelController.TEAM_POWER);
            });
        }

        /// <summary>
        /// Finds the panel's rect view by id, adds a new ComponentBinding to its GameObject and
        /// binds it to the path. Calling it twice for one view adds a second component. The binding
        /// is returned, though Register ignores it.
        /// </summary>
        private static ComponentBinding AddText(GramGUIPanelView panel, UIDataContext context, string viewId, string path)
        {
            ComponentBinding binding = panel.GetView<GramGUIRectView>(viewId).gameObject.AddComponent<ComponentBinding>();
            binding.Bind(context, path);
            return binding;
        }

        private static ListComponentBinding AddList(GramGUIPanelView panel, UIDataContext context, string viewId, string path, Type itemType, params string[] itemFields)
        {
            // The item type and item fields are set before Bind, so they are already in place when
            // the binding starts.
            ListComponentBinding binding = panel.GetView<GramGUIRectView>(viewId).gameObject.AddComponent<ListComponentBinding>();
            binding.itemType = itemType;
            binding.itemFields = itemFields;
            binding.Bind(context, path);
            return binding;
        }

        private static void AddBackButton(GramGUIPanelView panel, string viewId)
        {
            // Each back button gets its own GUINodeSystem, created at registration and captured by
            // the click handler.
            GUINodeSystem guiNodeSystem = new GUINodeSystem();
            panel.GetView<GramGUIButtonView>(viewId).AddListener(() => guiNodeSystem.PopNode());
        }
    }
}
