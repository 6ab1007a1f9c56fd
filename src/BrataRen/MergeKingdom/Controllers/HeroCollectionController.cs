/*
 * Fills the hero collection panel's data-binding context from hero data and the current world.
 * Each time the panel appears, OnAppear writes one card per hero into UIDataContext. It classes
 * each card as Unlocked, Discovered or Locked from the hero and pedestal entities present, and
 * registers the card's shop and hero buttons. GetSortedHeroesCommaSeparatedList then publishes the
 * card ids in display order. Navigation goes through a GUINodeSystem, which pops this panel before
 * pushing the shop or hero equipment panel.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;

using UnityEngine.Events;

using BrataRen.Framework.Services;
using BrataRen.Framework.GUI;
using BrataRen.Framework.DataBinding.UnityComponents;
using BrataRen.Framework.Tutorial;

using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.DataBinding.UnityComponents;
using BrataRen.MergeKingdom.UI.Controller;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.Helpers;

namespace BrataRen.MergeKingdom.Controllers
{
    public class HeroCollectionController : IGramGUIController
    {
        private GUINodeSystem guiNodeSystem;
        private GramGUI gramGUI;
        private GramGUIPanelView panelView;
        private DataProvider dataProvider;
        private WorldController worldController;
        private ShopPanelController shopPanelController;

        /// <summary>
        /// Binds itself as the controller of hero_collection_panel and wires its close button to
        /// pop the current GUI node.
        /// </summary>
        public HeroCollectionController(WorldController worldController, ShopPanelController shopPanelController)
        {
            this.worldController = worldController;
            this.shopPanelController = shopPanelController;
            guiNodeSystem = new GUINodeSystem();
            gramGUI = ServiceLocator.Instance.GetService<GramGUI>();

            panelView = gramGUI.GetPanelView("hero_collection_panel");
            panelView.AssignController(this);

            panelView.GetView<GramGUIButtonView>("close").AddListener(Close);

            dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
        }

        void Close()
        {
            guiNodeSystem.PopNode();
        }

        public override void OnRefresh()
        {
        }

        /// <summary>
        /// Rebuilds all card data on every appearance. A card is Unlocked when the hero entity
        /// exists in the world, Locked when there is neither a hero nor a pedestal on a live cell,
        /// and Discovered when only such a pedestal exists.
        /// </summary>
        public override void OnAppear()
        {
            UIDataContext.TryHighlightAnyHero(worldController);
            int heroesDiscoveredCount = 0;
            int heroesPowerCount = 0;

            List<HeroData> heroesCollectionData = dataProvider.GetAllHeroesData();
            int heroesCount = heroesCollectionData.Count;
            List<HeroCollectionCard> heroCollectionCards = new List<HeroCollectionCard>();

            for (int heroIndex = 0; heroIndex < heroesCount; heroIndex++)
            {
                HeroCollectionCard heroCollectionCard = new HeroCollectionCard();
                HeroData heroData = heroesCollectionData[heroIndex];
                GameEntity heroEntity = worldController.GetEntityOfType(heroData.heroType);
                // The index is the hero's position in the data list, so the third hero is
                // game.ui.context.heroesCollection_item.2; sorting reorders ids but never renames
                // them.
                string heroCollectionCardId = string.Format("{0}.{1}", "game.ui.context.heroesCollection_item", heroIndex);
                heroCollectionCard.heroCollectionCardId = heroCollectionCardId;
                HeroRarityData heroRarityData = dataProvider.GetHeroRarityData(heroData.rarityId);

                UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroRarityColor", heroRarityData.frameColor);

                if (heroEntity == null)
                {
                    string pedestalId = heroData.heroPedestalId;
                    ObjectDataVO heroPedestalObj = dataProvider.GetObject(pedestalId);

                    // The pedestal is looked up by the object type of heroPedestalId. A missing
                    // pedestal, or one on a dead cell, locks the card, and the continue skips the
                    // button registration below.
                    GameEntity heroPedestalEntity = worldController.GetEntityOfType(heroPedestalObj.objectType, false);

                    heroCollectionCard.heroCollectionCardPower = 0;

                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroShadowImage", heroData.heroEpicImage);
                    if(heroPedestalEntity == null  || heroPedestalEntity.cell.IsDead())
                    {
                        UIDataContext.instance.SetValue($"{heroCollectionCardId}.state", "heroLocked");
                        heroCollectionCard.heroCollectionCardState = HeroCollectionCardState.Locked;
                        heroCollectionCards.Add(heroCollectionCard);
                        continue;
                    }

                    // Data is re-read by the found entity's own id, since the lookup above matched
                    // by type and not by id.
                    heroPedestalObj = dataProvider.GetObject(heroPedestalEntity.gameObject.id);
                    // A cracked pedestal counts as full (pedestalCharges); otherwise the
                    // HeroPedestal component's count is used, or 0 without one. The target falls
                    // back to pedestalCharges when the component is missing.
                    int currentCharges = heroPedestalObj.isCrackedPedestal ? heroData.pedestalCharges : heroPedestalEntity.hasHeroPedestal ? heroPedestalEntity.heroPedestal.currentCharges : 0;
                    int targetCharges = heroPedestalEntity.hasHeroPedestal ? heroPedestalEntity.heroPedestal.targetCharges : heroData.pedestalCharges;
                    ObjectDataVO stone = dataProvider.GetObject(heroData.heroStoneId);

                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.state", "heroDiscovered");
                    heroCollectionCard.heroCollectionCardState = HeroCollectionCardState.Discovered;
                    // Bar fill as a fraction from 0 to 1: 3 of 10 charges gives (3 * 100 / 10) /
                    // 100 = 0.3, and the text reads 3/10.
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroStoneBar", (currentCharges * 100f / targetCharges) / 100f);
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroStoneCountText", $"{currentCharges}/{targetCharges}");
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroStoneImage", stone.imagePath);
                }
                else
                {
                    HeroPromotionData heroPromotionData = dataProvider.GetHeroPromotionData(heroEntity.heroLevel.promotionLevel, heroEntity.gameObject.type);
                    HeroPromotionQuality heroPromotionQuality = dataProvider.GetHeroPromotionQuality(heroPromotionData.promotionQuality);

                    // Only unlocked heroes add to the discovered count and total power; other
                    // cards keep power 0.
                    int heroPowerRating = dataProvider.GetHeroPower(heroEntity.GetHeroCalculationData());
                    heroCollectionCard.heroCollectionCardPower = heroPowerRating;
                    heroesDiscoveredCount++;
                    heroesPowerCount += heroPowerRating;

                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.state", HeroHelpers.ShouldHighlightHero(heroEntity, heroData, worldController, dataProvider) ? "heroHighlight" : "heroUnlocked");
                    heroCollectionCard.heroCollectionCardState = HeroCollectionCardState.Unlocked;
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroImage", heroData.heroEpicImage);
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroPromotionQualityImage", heroPromotionQuality.imagePath);
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroPromotionLevelText", heroPromotionQuality.shortDisplayText);
                    // Shows the level from experience plus one, so stored level 0 appears as 1.
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroExperienceLevelText", dataProvider.GetHeroLevelDataByExperience(heroEntity.heroLevel.experience).level + 1);
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroInfusionStars", heroEntity.heroLevel.starLevel);
                    UIDataContext.instance.SetValue($"{heroCollectionCardId}.heroPowerRatingText", heroPowerRating);
                }

                // Runs when the card's UI is bound. The shop button and its image show only after
                // the shop tutorial is done; the button closes this panel, switches the shop to
                // chests and opens the shop popup. The hero button closes this panel, stores the
                // captured heroEntity and its unique id for hero_equipment_panel, then opens and
                // tracks that panel.
                UIDataContext.instance.RegisterOnComponentBindingEvent(heroCollectionCardId, (ComponentBinding componentBinding) =>
                {
                    HeroCollectionCardItemComponentBinding cardComponentBinding = (HeroCollectionCardItemComponentBinding)componentBinding;
                    cardComponentBinding.ShopButton.gameObject.SetActive(TutorialSystem.HasCompletedShopTutorial());
                    cardComponentBinding.shopButtonImage.SetActive(TutorialSystem.HasCompletedShopTutorial());
                    cardComponentBinding.OnShopButton(() =>
                    {
                        guiNodeSystem.PopNode();
                        shopPanelController.ToggleGroupType(ShopItemCategory.CHEST);
                        guiNodeSystem.AddStateNode("shop_popup");
                    });

                    cardComponentBinding.OnHeroButton(() =>
                    {
                        guiNodeSystem.PopNode();
                        UIDataContext.instance.SetValue("game.ui.hero.id", heroEntity);
                        UIDataContext.instance.SetValue("game.ui.hero.uniqueId", heroEntity.gameObject.uniqueId);
                        guiNodeSystem.AddStateNode("hero_equipment_panel");
                        GameTracker.TrackUI("hero_equipment_panel", "game");
                    });
                });
                heroCollectionCards.Add(heroCollectionCard);
            }

            // Shows unlocked heroes over all heroes, such as 4/12, and the sum of their power
            // ratings.
            UIDataContext.instance.SetValue("game.ui.context.heroesCountText", $"{heroesDiscoveredCount}/{heroesCount}");
            UIDataContext.instance.SetValue("game.ui.context.heroesPowerText", heroesPowerCount);
            UIDataContext.instance.SetValue("game.ui.context.heroesCollection", GetSortedHeroesCommaSeparatedList(heroCollectionCards));  
        }

        /// <summary>
        /// Orders cards by the numeric value of their state, then by power descending, and joins
        /// their ids with commas, with no trailing comma. OrderBy is stable, so cards with equal
        /// state and power, including all non-unlocked cards at power 0, keep their data order. An
        /// empty list gives an empty string.
        /// </summary>
        private string GetSortedHeroesCommaSeparatedList(List<HeroCollectionCard> heroCollectionCards)
        {
            StringBuilder csvHeroCollectionCards = new StringBuilder(string.Empty);
            heroCollectionCards = heroCollectionCards.OrderBy(c => c.heroCollectionCardState).ThenByDescending(c => c.heroCollectionCardPower).ToList();

            for (int i = 0, heroCount = heroCollectionCards.Count; i < heroCount; i++)
            {
                csvHeroCollectionCards.Append(heroCollectionCards[i].heroCollectionCardId);

                if (i < heroCount - 1)
                {
                    csvHeroCollectionCards.Append(",");
                }
            }

            return csvHeroCollectionCards.ToString();
        }

        public override void OnDisappear()
        {
        }
    }

    /// <summary>
    /// Sort key for one card: its UIDataContext id, power rating and state.
    /// </summary>
    public class HeroCollectionCard
    {
        public string heroCollectionCardId;
        public int heroCollectionCardPower;
        public HeroCollectionCardState heroCollectionCardState;
    }
}
