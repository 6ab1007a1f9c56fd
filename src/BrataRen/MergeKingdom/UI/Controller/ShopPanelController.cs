/*
 * The shop popup: lists the shop items of the selected group (category) with their states; its tab
 * buttons ("shopTab.<CATEGORY>") switch the group. An item's button buys it: the player pays its
 * price in its currency and its purchase action runs; an item the player can't afford opens the
 * currency shop instead. Also opens the currency (gold or gem) shop over the open panels, telling
 * how much currency is missing.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Tracker;
using UnityEngine;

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
        private ActionController actionController;
        private DataProvider dataProvider;

        public ShopPanelController(ActionController i_actionController)
        {
            actionController = i_actionController;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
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
            List<ShopItemDataVO> shopItems = UIDataContext.LoadAllShopItemsOfItemType(groupType);
            UIDataContext.UpdateItemStatesForShopCategory(groupType);
            UIDataContext.OnListItemButtons(UIDataContext.SHOP_LIST_ITEM_KEY, shopItems, PurchaseItem);
        }

        /// <summary>
        /// Pays the item's price in its currency and runs its purchase action; when the player
        /// can't afford it, opens the currency shop with the amount missing.
        /// </summary>
        public void PurchaseItem(ShopItemDataVO i_shopItem)
        {
            bool isGem = i_shopItem.currencyType == ShopItemDataVO.CURRENCY_GEM;
            double cost = dataProvider.GetPurchaseCostOfObjectId(i_shopItem.id);
            if (!dataProvider.CanBuyShopItem(i_shopItem))
            {
                double balance = isGem ? dataProvider.GetHardCurrency() : dataProvider.GetSoftCurrency();
                ShowCurrencyPanel(isGem ? StoreItemType.GemPack : StoreItemType.CoinPack, (int)Math.Ceiling(cost - balance));
                EconomyTracker.TrackStoreFunnel("storeOpen", "null", PANEL_ID, -1);
                return;
            }

            if (isGem)
            {
                dataProvider.SpendGem(cost);
            }
            else
            {
                dataProvider.SpendSoftCurrency(cost);
            }
            actionController.HandleAction(i_shopItem.purchaseActionId, null, Vector3.zero);

            ObjectDataVO objectData = dataProvider.GetObject(i_shopItem.objectToSpawn);
            EconomyTracker.TrackSpend(i_shopItem.currencyType, "shop", (int)cost, objectData.objectType.ToString(), objectData.id, objectData.level);
            LoadShopItems();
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
