/*
 * The crafting popup, opened by the top bar's crafting button while crafting is available: lists
 * the crafting items (only the focused gear when a gear is focused) and the crafting slots. An
 * item's button follows the item's state: an unlocked item is crafted; short of gold, the coin shop
 * opens with the amount missing; with its gold and crafting items there, the popup that buys its
 * missing resources opens and crafts it once they are bought; a locked item, or one whose crafting
 * items are missing, does nothing. Crafting spends the item's crafting items (from the map, else
 * from the hero wearing one), its resources and its gold, and puts the crafted object into a
 * crafting slot for the item's craft time (game seconds, counted down each frame); when the time is
 * up the object is spawned on the map.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Tracker;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.UI.Controller
{
    public class CraftingPanelController : IGramGUIController, Entitas.IExecuteSystem
    {
        public const string PANEL_ID = "crafting_panel_popup";
        public const string BUY_RESOURCES_PANEL_ID = "crafting_buy_resources";

        private GramGUIPanelView panelView;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();
        private CraftingBuyResourcesController craftingBuyResourcesController;
        private ShopPanelController shopPanelController;
        private TotalPowerIndicatorHUDController totalPowerIndicatorHUDController;
        private ActionController actionController;
        private WorldController worldController;
        private DataProvider dataProvider;
        private CraftingCategory category = CraftingCategory.WEAPON;
        private CraftingType type = CraftingType.SWORD;
        private string focusedGearId;

        public CraftingPanelController(CraftingBuyResourcesController craftingBuyResourcesController, ShopPanelController i_shopPanelController, TotalPowerIndicatorHUDController i_totalPowerIndicatorHUDController, ActionController i_actionController, WorldController i_worldController)
        {
            this.craftingBuyResourcesController = craftingBuyResourcesController;
            shopPanelController = i_shopPanelController;
            totalPowerIndicatorHUDController = i_totalPowerIndicatorHUDController;
            actionController = i_actionController;
            worldController = i_worldController;
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            GramGUI gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
            panelView = gramGUI.GetPanelView(PANEL_ID);
            panelView.AssignController(this);
            panelView.GetView<GramGUIButtonView>("craftingClose").AddListener(() => guiNodeSystem.PopNode());
            GramGUIButtonView craftingButton = gramGUI.GetPanelView("top_bar").GetView<GramGUIButtonView>("craftingButton");
            craftingButton.AddListener(() => guiNodeSystem.AddPanelNode(PANEL_ID));
            UIDataContext.instance.AddListener(UIDataContext.CRAFTING_AVAILABLE_STATE, available => craftingButton.GetComponent<Button>().enabled = Equals(available, true));
        }

        /// <summary>
        /// The next time the panel appears it lists only this gear.
        /// </summary>
        public void FocusOnGear(string gearId)
        {
            focusedGearId = gearId;
            if (panelView.gameObject.activeSelf)
            {
                LoadCraftingItems();
            }
        }

        private void LoadCraftingItems()
        {
            List<CraftingData> craftingItems = UIDataContext.LoadAllCraftingItemsOfItemType(category, type, focusedGearId);
            UIDataContext.OnListItemButtons(UIDataContext.CRAFTING_ITEMS_LIST_ITEM_KEY, craftingItems, OnCraftingItem);
            UIDataContext.LoadAllCraftingSlotItems();
        }

        private void OnCraftingItem(CraftingData i_craftingData)
        {
            string state = UIDataContext.GetCraftingItemState(i_craftingData);
            if (state == UIDataContext.CRAFTING_ITEM_UNLOCKED)
            {
                Craft(i_craftingData);
            }
            else if (state == UIDataContext.CRAFTING_ITEM_CANT_AFFORD && !dataProvider.HasGoldToCraftItem(i_craftingData))
            {
                shopPanelController.ShowCurrencyPanel(StoreItemType.CoinPack, (int)Math.Ceiling(i_craftingData.goldCost - dataProvider.GetSoftCurrency()));
                EconomyTracker.TrackStoreFunnel("storeOpen", "null", PANEL_ID, -1);
            }
            else if (state == UIDataContext.CRAFTING_ITEM_CANT_AFFORD && dataProvider.HasCraftingItems(i_craftingData))
            {
                OpenBuyResources(i_craftingData);
            }
        }

        public void OpenBuyResources(CraftingData craftingData)
        {
            craftingBuyResourcesController.craftingData = craftingData;
            craftingBuyResourcesController.SetOnBuyCraftingHandler(Craft);
            guiNodeSystem.AddPanelNode(BUY_RESOURCES_PANEL_ID, true);
        }

        /// <summary>
        /// Crafts the item when the player has its gold and all it requires: spends them and puts
        /// the crafted object into a new crafting slot. Does nothing otherwise.
        /// </summary>
        public void Craft(CraftingData i_craftingData)
        {
            if (!dataProvider.HasGoldToCraftItem(i_craftingData) || !dataProvider.HasAllRequiredItems(i_craftingData))
            {
                return;
            }

            foreach (string itemId in i_craftingData.craftingItem)
            {
                GameEntity item = worldController.GetEntityInScene(itemId, false);
                if (item != null)
                {
                    ServiceLocator.Instance.GetService<ObjectFactory>().DestroyGameEntity(item);
                }
                else
                {
                    UIDataContext.GetHeroWithItemId(itemId).gearHolder.gearSlots.Find(slot => slot.gearId == itemId).gearId = null;
                    totalPowerIndicatorHUDController.RefreshTotalPower();
                }
            }
            for (int i = 0; i < i_craftingData.requiredResource.Count; i++)
            {
                dataProvider.AddResourceOfType(i_craftingData.requiredResource[i], -(i < i_craftingData.resourceCost.Count ? i_craftingData.resourceCost[i] : 0));
            }
            dataProvider.SpendSoftCurrency(i_craftingData.goldCost);

            ObjectDataVO output = dataProvider.GetObject(string.IsNullOrEmpty(i_craftingData.outputObjectId) ? i_craftingData.id : i_craftingData.outputObjectId);
            dataProvider.GetAllSavedCraftingData().Add(new PlayerCraftingObject { id = output.id, remainingTime = i_craftingData.craftTime, totalTime = i_craftingData.craftTime });
            EconomyTracker.TrackSpend("gold", "craft", (int)i_craftingData.goldCost, output.objectType.ToString(), output.id, output.level);
            GameTracker.TrackCrafting(output.id, output.objectType.ToString(), output.level);
            LoadCraftingItems();
        }

        /// <summary>
        /// Counts the crafting slots down; a slot whose time is up spawns its object on the map and
        /// is freed.
        /// </summary>
        public void Execute()
        {
            List<PlayerCraftingObject> slots = dataProvider.GetAllSavedCraftingData();
            if (slots.Count == 0)
            {
                return;
            }

            bool spawned = false;
            foreach (PlayerCraftingObject slot in slots.ToArray())
            {
                slot.remainingTime -= Time.deltaTime;
                if (slot.remainingTime <= 0f)
                {
                    slots.Remove(slot);
                    ActionData actionData = new ActionData { type = ActionType.SPAWN, resultId = slot.id, resultCount = 1 };
                    actionController.HandleAction(actionData, worldController.GetRandomEmptyCell(), Vector3.zero, null);
                    spawned = true;
                }
            }
            // The slots' times change each frame; the items' states only when a crafted object arrives.
            if (panelView.gameObject.activeSelf)
            {
                if (spawned)
                {
                    LoadCraftingItems();
                }
                else
                {
                    UIDataContext.LoadAllCraftingSlotItems();
                }
            }
        }

        public override void OnRefresh()
        {
            LoadCraftingItems();
        }

        public override void OnAppear()
        {
            LoadCraftingItems();
        }

        public override void OnDisappear()
        {
            focusedGearId = null;
        }
    }
}
