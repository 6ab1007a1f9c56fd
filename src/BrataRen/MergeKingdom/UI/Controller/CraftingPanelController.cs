/*
 * The crafting popup: lists the crafting items (only the focused gear when a gear is focused);
 * an item's button opens the popup that buys its missing resources.
 */
using System.Collections.Generic;
using BrataRen.Framework.DataBinding.UnityComponents;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.UI.Controller
{
    public class CraftingPanelController : IGramGUIController
    {
        public const string PANEL_ID = "crafting_panel_popup";
        public const string BUY_RESOURCES_PANEL_ID = "crafting_buy_resources";

        private GramGUIPanelView panelView;
        private GUINodeSystem guiNodeSystem = new GUINodeSystem();
        private CraftingBuyResourcesController craftingBuyResourcesController;
        private CraftingCategory category = CraftingCategory.WEAPON;
        private CraftingType type = CraftingType.SWORD;
        private string focusedGearId;

        public CraftingPanelController(CraftingBuyResourcesController craftingBuyResourcesController)
        {
            this.craftingBuyResourcesController = craftingBuyResourcesController;
            GramGUI gramGUI = ServiceLocator.Instance.GetService<GramGUI>();
            panelView = gramGUI.GetPanelView(PANEL_ID);
            panelView.AssignController(this);
            panelView.GetView<GramGUIButtonView>("craftingClose").AddListener(() => guiNodeSystem.PopNode());
            gramGUI.GetPanelView("top_bar").GetView<GramGUIButtonView>("craftingButton").AddListener(() => guiNodeSystem.AddPanelNode(PANEL_ID));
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
            for (int i = 0; i < craftingItems.Count; i++)
            {
                CraftingData craftingData = craftingItems[i];
                UIDataContext.instance.RegisterOnComponentBindingEvent(UIDataContext.CRAFTING_ITEMS_LIST_ITEM_KEY + "." + i, (ComponentBinding binding) =>
                {
                    Button button = binding.GetComponent<Button>();
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(() => OpenBuyResources(craftingData));
                });
            }
        }

        public void OpenBuyResources(CraftingData craftingData)
        {
            craftingBuyResourcesController.craftingData = craftingData;
            guiNodeSystem.AddPanelNode(BUY_RESOURCES_PANEL_ID, true);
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
