/*
 * The shop popup: lists the shop items of the selected group (category) with their states; its tab
 * buttons ("shopTab.<CATEGORY>") switch the group. Also opens the currency (gem) shop over the
 * open panels, telling how much currency is missing.
 */
using System;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.UI.Controller
{
    public class ShopPanelController : IGramGUIController
    {
        public const string PANEL_ID = "shop_popup";
        public const string CURRENCY_PANEL_ID = "currency_shop_popup";
        public const string CURRENCY_SHOP_TYPE = "game.ui.currency_shop.type";
        public const string CURRENCY_SHOP_MISSING = "game.ui.currency_shop.missing";

        private static readonly ShopItemCategory[] TAB_CATEGORIES = { ShopItemCategory.BUILDING, ShopItemCategory.HERO, ShopItemCategory.ITEM, ShopItemCategory.CHEST };

        private GramGUIPanelView panelView;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();
        private ShopItemCategory groupType = ShopItemCategory.BUILDING;

        public ShopPanelController()
        {
            GramGUI gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
            panelView = gramGUI.GetPanelView(PANEL_ID);
            panelView.AssignController(this);

            panelView.GetView<GramGUIButtonView>("shopClose").AddListener(Close);
            foreach (ShopItemCategory category in TAB_CATEGORIES)
            {
                panelView.GetView<GramGUIButtonView>("shopTab." + category).AddListener(() => ToggleGroupType(category));
            }
            gramGUI.GetPanelView(CURRENCY_PANEL_ID).GetView<GramGUIButtonView>("currencyShopClose").AddListener(Close);
        }

        void Close()
        {
            guiNodeSystem.PopNode();
        }

        public void ToggleGroupType(ShopItemCategory category)
        {
            groupType = category;
            UIDataContext.SetCurrShopTabState(category);
            if (panelView.gameObject.activeSelf)
            {
                LoadShopItems();
            }
        }

        /// <summary>
        /// Opens the currency shop of that kind over the open panels.
        /// </summary>
        public void ShowCurrencyPanel(StoreItemType storeItemType, int missingAmount)
        {
            UIDataContext.instance.SetValue(CURRENCY_SHOP_TYPE, storeItemType.ToString());
            UIDataContext.instance.SetValue(CURRENCY_SHOP_MISSING, Math.Max(0, missingAmount));
            guiNodeSystem.AddPanelNode(CURRENCY_PANEL_ID, true);
        }

        private void LoadShopItems()
        {
            UIDataContext.LoadAllShopItemsOfItemType(groupType);
            UIDataContext.UpdateItemStatesForShopCategory(groupType);
        }

        public override void OnRefresh()
        {
            LoadShopItems();
        }

        public override void OnAppear()
        {
            UIDataContext.SetCurrShopTabState(groupType);
            LoadShopItems();
        }

        public override void OnDisappear()
        {
        }
    }
}
