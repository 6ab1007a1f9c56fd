/*
 * Plays healing, the context UIs and the mission HUD on a new-player map through Touch taps and
 * drags, then checks entities, GramGUI states and the views under each entity's transform. Healing
 * is checked by dragging a phoenix spirit onto the dead cell under the old forge. The context UI
 * tests tap an entity and read the child ContextUIView, or check that it is gone after a tap on
 * cell (0, 3). The quest test adds a second quest building and an in-progress quest to the player
 * data directly. The HUD test reads the list binding's items and their ids through UIDataContext.
 */
using System.Linq;
using BrataRen.Framework.DataBinding.UnityComponents;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// Healing, the context UIs and the mission HUD as the game's start joins them, played
    /// through the touch dispatch on the new player's map.
    /// </summary>
    public class WorldContextTests
    {
        [Fact]
        public void DroppingAPhoenixSpiritOnDeadLandHealsItAndTheDiscoveryGivesExperience()
        {
            MergeKingdomMain main = TestScene.StartGame();
            GameEntity spirit = main.worldController.GetEntityInScene("phoenix_spirit_1", true);
            GameEntity forge = main.worldController.GetEntityInScene("old_forge", false);
            Cell deadCell = forge.cell;
            int experience = main.dataProvider.GetPlayerData().experience;

            // The tap on cell (7, 3) is checked only through an hp_bar object anywhere in the
            // scene reading HP 5.
            Touch.Tap(main, 7, 3);
            Assert.Contains(PlayerLoop.SceneObjects, o => o.name == "hp_bar" && o.GetComponent<Text>().text == "HP 5");

            Touch.Drag(main, spirit.row, spirit.col, deadCell.row, deadCell.column);
            // Right after the drag exactly one Phoenix entity exists. After 30 frames (1 s at 1/30
            // s) it is gone, and so is the spirit entity.
            Assert.Single(Contexts.sharedInstance.game.GetEntities(GameMatcher.Phoenix));
            TestScene.RunFrames(30);

            Assert.Null(main.worldController.GetEntityInScene("phoenix_spirit_1", false));
            Assert.Empty(Contexts.sharedInstance.game.GetEntities(GameMatcher.Phoenix));
            // Healing clears the dead flag on the forge's cell and marks the forge healed.
            // Experience rises by exactly the forge's xpOnDiscovery over the value read before the
            // drag.
            Assert.False(deadCell.IsDead());
            Assert.True(forge.isEntityIsHealed);
            Assert.Equal(experience + main.dataProvider.GetObject("old_forge").xpOnDiscovery, main.dataProvider.GetPlayerData().experience);
        }

        [Fact]
        public void TappingTheArenaOpensTheTeamSelection()
        {
            MergeKingdomMain main = TestScene.StartGame();
            GameEntity arena = main.worldController.GetEntityInScene("arena_building", true);

            Touch.Tap(main, arena.row, arena.col);

            Assert.Equal("arena_team_selection", main.gramGUI.currentState.state);
            Assert.True(main.gramGUI.GetPanelView("arena_team_selection").gameObject.activeInHierarchy);
        }

        [Fact]
        public void TappingTheQuestBuildingOpensTheQuestPopupAndEveryBuildingShowsTheQuestState()
        {
            MergeKingdomMain main = TestScene.StartGame();
            GameEntity building = main.worldController.GetEntityInScene("hero_quest_building", true);
            // The second building goes on the empty cell closest to (0, 3). Both CreateGridEntity
            // and SetEntityPosition get that cell, and the building is marked healed directly
            // rather than through play.
            Cell free = main.worldController.GetClosestEmptyCell(0, 3);
            GameEntity second = main.objectFactory.CreateGridEntity(main.dataProvider.GetObject("hero_quest_building"), null, true, free);
            main.worldController.SetEntityPosition(second, free.row, free.column);
            second.isEntityIsHealed = true;

            Touch.Tap(main, building.row, building.col);
            // The in-progress quest is added to the player data after the tap, and one frame runs
            // so the context UIs update. Both buildings then show the cooldown view, so every
            // quest building follows the player's quest state, not only the tapped one.
            main.dataProvider.GetPlayerData().heroQuestObjects.Add(new PlayerHeroQuestObject { id = "quest", questState = PlayerHeroQuestObject.STATE_IN_PROGRESS });
            TestScene.RunFrames(1);

            Assert.True(main.gramGUI.GetPanelView("hero_quest_panel_popup").gameObject.activeInHierarchy);
            Assert.Equal(new[] { "heroQuestBuidlingCooldown", "heroQuestBuidlingCooldown" },
                new[] { building, second }.Select(b => b.transform.GetComponentInChildren<ContextUIView>().name));
        }

        [Fact]
        public void TappingAPedestalShowsItsContextUIWithTheShopButtonUntilTappingElsewhere()
        {
            MergeKingdomMain main = TestScene.StartGame();
            GameEntity pedestal = main.worldController.GetEntityInScene("archer_pedestal", true);

            Touch.Tap(main, pedestal.row, pedestal.col);
            var contextUI = pedestal.transform.GetComponentInChildren<PedestalExpandedContextUI>();
            Assert.Equal("Archer Pedestal Rare 1/3", contextUI.GetComponent<Text>().text);
            // Single throws unless the pedestal's context UI has exactly one button, and that
            // button opens shop_popup.
            contextUI.GetComponentsInChildren<Button>().Single().onClick.Invoke();
            Assert.Equal("shop_popup", main.gramGUI.currentState.state);

            // The GUI is put back to its default state before the tap on (0, 3), after which no
            // ContextUIView remains under the pedestal.
            main.gramGUI.ChangeState(BrataRen.Framework.GUI.GramGUI.DEFAULT_STATE);
            Touch.Tap(main, 0, 3);
            Assert.Null(pedestal.transform.GetComponentInChildren<ContextUIView>());
        }

        [Fact]
        public void TappingAHeroBoostObjectShowsItsAverageBoost()
        {
            MergeKingdomMain main = TestScene.StartGame();
            GameEntity banner = main.worldController.GetEntityInScene("war_banner", true);

            Touch.Tap(main, banner.row, banner.col);

            // The banner's context text gives its name and a percentage.
            Assert.Equal("War Banner 15%", banner.transform.GetComponentInChildren<ContextUIView>().GetComponent<Text>().text);
            Touch.Tap(main, 0, 3);
            Assert.Null(banner.transform.GetComponentInChildren<ContextUIView>());
        }

        [Fact]
        public void TheMissionHudListsTheMissionsAndAClickOpensTheDetails()
        {
            MergeKingdomMain main = TestScene.StartGame();
            var items = main.gramGUI.GetPanelView("top_bar").GetView("listComponentBindingRect").gameObject.GetComponent<ListComponentBinding>().Items;
            // Both id lists are sorted before comparing, so the item order does not matter, but
            // every mission must appear exactly as many times as it is bound.
            Assert.Equal(main.dataProvider.GetAllMissionData().Select(m => m.id).OrderBy(id => id), items.Select(i => UIDataContext.instance.GetValue<string>(i.ContextPath + ".id")).OrderBy(id => id));

            // Clicking items[1] must select the id bound at index 1 in Items order, which the last
            // assertion reads back.
            items[1].GetComponent<Button>().onClick.Invoke();

            Assert.Equal("mission_details", main.gramGUI.currentState.state);
            Assert.Equal(items.Select(i => UIDataContext.instance.GetValue<string>(i.ContextPath + ".id")).ElementAt(1), UIDataContext.GetSelectedMissionDetailsId());
        }
    }
}
