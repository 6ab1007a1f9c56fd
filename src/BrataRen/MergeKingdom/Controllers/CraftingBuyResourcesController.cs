/*
 * Runs the panel where the player pays gems to cover the resources still missing for a crafting
 * item. When the panel appears, it fetches the missing-resource list for `craftingData` and
 * publishes the total gem cost and the button state through `UIDataContext`. On buy, it fetches
 * the list again and recomputes the cost. If the player can afford it, each missing resource is
 * granted, the gems are spent, the handler runs, the panel is popped and the spend is tracked.
 * Otherwise the gem shop opens for the shortfall. `craftingData` must be set before the panel
 * appears, and the handler is cleared each time the panel disappears.
 */
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.UI.Controller;
using System;
using System.Collections.Generic;
using BrataRen.MergeKingdom.Tracker;

namespace BrataRen.MergeKingdom.Controllers
{
    public class CraftingBuyResourcesController : IGramGUIController
    {
        private ShopPanelController shopPanelController;
        private GramGUI gramGUI;
        private DataProvider dataProvider;
        private GramGUIPanelView panelView;
        public CraftingData craftingData;
        private List<CraftingResourceData> resourceObjects;
        /// <summary>
        /// Callback run after a successful purchase; it is reset in `OnDisappear`, so it has to be
        /// set again before each showing.
        /// </summary>
        private Action<CraftingData> onBuyCraftingAction;

        private GUINodeSystem guiNodeSystem = new GUINodeSystem();

        public CraftingBuyResourcesController(ShopPanelController shopPanelController)
        {
            this.shopPanelController = shopPanelController;

            gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();

            // Binds this controller to the "crafting_buy_resources" panel and wires its two
            // buttons, so all panel events arrive here.
            panelView = gramGUI.GetPanelView("crafting_buy_resources");
            panelView.AssignController(this);

            panelView.GetView<GramGUIButtonView>("buyResources").AddListener(OnBuyResources);
            panelView.GetView<GramGUIButtonView>("cancelBuyResources").AddListener(OnDecline);
        }

        public void SetOnBuyCraftingHandler(Action<CraftingData> onBuyCraftingHandler)
        {
            onBuyCraftingAction = onBuyCraftingHandler;
        }

        private void OnDecline()
        {
            guiNodeSystem.PopNode();
        }

        /// <summary>
        /// Prices and grants the resources from a fresh list, so the charge matches what is missing
        /// at the moment of the click rather than when the panel opened.
        /// </summary>
        private void OnBuyResources()
        {
            //Get a new copy of the list (update of the original list)
            UpdateResourceList();
            int totalGemCost = GetTotalGemCost();

            // Nothing is granted or spent unless the whole cost is covered, so there is never a
            // partial purchase.
            if (dataProvider.HasHC(totalGemCost))
            {
                foreach (CraftingResourceData craftingResource in resourceObjects)
                {
                    ObjectDataVO objectData = dataProvider.GetObject(craftingResource.id);
                    // Adds exactly the missing amount, bringing each resource up to the
                    // requirement.
                    dataProvider.AddResourceOfType(objectData.objectType, craftingResource.missing);
                }
                dataProvider.SpendGem(totalGemCost);

                if (onBuyCraftingAction != null)
                {
                    onBuyCraftingAction.Invoke(craftingData);
                }

                // The handler runs before the panel is popped, so it still sees this controller's
                // `craftingData`.
                guiNodeSystem.PopNode();

                ObjectDataVO crafting_item = dataProvider.GetObject(craftingData.id);
                EconomyTracker.TrackSpend("gem",
                                          "craft_resource",
                                          totalGemCost,
                                          crafting_item.objectType.ToString(),
                                          crafting_item.id,
                                          crafting_item.level);
            }
            else
            {
                // Opens the gem shop for the difference only, for example a cost of 12 against a
                // balance of 5 requests 7.
                shopPanelController.ShowCurrencyPanel(StoreItemType.GemPack, (int)(totalGemCost - dataProvider.GetHardCurrency()));
                EconomyTracker.TrackStoreFunnel("storeOpen", "null", "crafting_buy_resources", -1);
            }
        }

        public override void OnRefresh()
        {

        }

        public override void OnAppear()
        {
            UpdateResourceList();

            // Publishes the cost computed from the list just loaded, so the displayed price and
            // the later charge come from the same formula.
            UIDataContext.instance.SetValue("ui.crafting.buy_resource_cost", GetTotalGemCost(), false);

            SetBuyResourcesButtonEnabled();

            UIDataContext.LoadMissingCraftingResourceList(craftingData, resourceObjects);
        }

        private void UpdateResourceList()
        {
            resourceObjects = dataProvider.GetMissingResourceListForCraftingItem(craftingData);
        }

        private void SetBuyResourcesButtonEnabled()
        {
            UIDataContext.instance.SetValue("ui.crafting.buy_resource_button_enabled", true, false);
        }

        /// <summary>
        /// Charges each missing resource a flat 1 gem plus the floor of its per-unit gem cost times
        /// the missing amount. For example, two resources at 0.4 per unit with 3 missing each give
        /// 1 + floor(1.2) = 2 apiece, 4 in total. An empty list costs 0.
        /// </summary>
        private int GetTotalGemCost()
        {
            int totalCost = 0;
            int singleCost = 1; // 1 gem cost to fulfill

            foreach (CraftingResourceData resource in resourceObjects)
            {
                totalCost += singleCost + (int)Math.Floor(dataProvider.GetResourceGemCost(resource) * resource.missing);
            }

            return totalCost;
        }

        public override void OnDisappear()
        {
            onBuyCraftingAction = null;
        }

        public override void OnApplicationPause(bool pauseStatus) { }
    }
}
