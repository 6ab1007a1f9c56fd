/*
 * Shows an expanded context panel over a tapped hero pedestal. TapUp selects a pedestal entity,
 * and any other tap or any drag phase clears the selection and hides the panel. While a selection
 * exists, Execute rebuilds the panel every frame so its charge fill stays current, and hides it
 * once the entity loses its HeroPedestal component.
 */
using Entitas;
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    public class HeroPedestalContextController : TapHandler, IExecuteSystem, DragHandler
    {
        private ContextUIController contextUiController;
        private GameEntity selected;
        private DataProvider dataProvider;
        private GUINodeSystem guiNodeSystem;

        public HeroPedestalContextController(ContextUIController contextUiController)
        {
            this.contextUiController = contextUiController;
            this.dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            guiNodeSystem = new GUINodeSystem();
        }

        /// <summary>
        /// The constructor does not set this field, so it must be assigned before the panel's shop
        /// button is pressed.
        /// </summary>
        public BrataRen.MergeKingdom.UI.Controller.ShopPanelController shopPanelController;

        /// <summary>
        /// Once the HeroPedestal component is gone the selection is kept, so DisableContextUI is
        /// called every frame until a tap or drag clears it.
        /// </summary>
        public void Execute()
        {
            if (selected != null)
            {
                //Check if hero pedestal still exists in case it was used as a sacrifice
                if (selected.hasHeroPedestal)
                {
                    ShowContextUI();
                }
                else
                {
                    DisableContextUI();
                }
            }
        }

        private void DisableContextUI()
        {
            if (selected != null)
            {
                contextUiController.DisableContextUI(selected.transform);
            }
        }

        /// <summary>
        /// Assigns the heroPedestalExpanded UI to the selected transform and fills it with the
        /// charges, the contained object's icon, the rarity of the hero tied to this pedestal id,
        /// and the title.
        /// </summary>
        private void ShowContextUI()
        {
            PedestalExpandedContextUI pedestalContextUi = contextUiController.AssignContextUI<PedestalExpandedContextUI>("heroPedestalExpanded", selected.transform);
            pedestalContextUi.SetFill(selected.heroPedestal.currentCharges, selected.heroPedestal.targetCharges);

            ObjectDataVO containedObject = dataProvider.GetObject(selected.heroPedestal.containedObject);
            pedestalContextUi.SetIcon(containedObject.imagePath);
            HeroData heroData = dataProvider.GetHeroDataByPedestalId(selected.gameObject.id);
            HeroRarityData heroRarity = dataProvider.GetHeroRarityData(heroData.rarityId);
            pedestalContextUi.SetRarityImage(heroRarity.imagePath);
            pedestalContextUi.SetRarityTextAndColor(heroRarity.displayText, heroRarity.textColor);
            pedestalContextUi.SetTitle(dataProvider.GetObject(selected.gameObject.id).displayName);

            pedestalContextUi.SetShopButtonCallback(() =>
            {
                shopPanelController.ToggleGroupType(ShopItemCategory.CHEST);
                guiNodeSystem.AddStateNode("shop_popup");
            });
        }

        public bool TapDown(Vector2 touchPos, GameEntity tapped)
        {
            return false;
        }

        /// <summary>
        /// Tapping the entity already selected, or tapping nothing while nothing is selected, does
        /// nothing. Otherwise the old panel is hidden first, and the new entity is selected only if
        /// its data marks it as a hero pedestal. Always returns false.
        /// </summary>
        public bool TapUp(Vector2 touchPos, GameEntity tapped)
        {
            if (selected == tapped) return false;
            DisableContextUI();
            selected = null;

            if (tapped == null) return false;

            ObjectDataVO tappedObject = dataProvider.GetObject(tapped.gameObject.id);

            if (tappedObject.isHeroPedestal)
            {
                selected = tapped;
                ShowContextUI();
            }
            return false;
        }

        public bool StartDrag(Vector2 touchPos, GameEntity dragged)
        {
            DisableContextUI();
            selected = null;
            return false;
        }

        public bool Drag(Vector2 touchPos, GameEntity dragged)
        {
            DisableContextUI();
            selected = null;
            return false;
        }

        public bool EndDrag(Vector2 touchPos, GameEntity dragged)
        {
            DisableContextUI();
            selected = null;
            return false;
        }
    }
}
