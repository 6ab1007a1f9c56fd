/*
 * Drives the hero quest popup, the mission details and the hero collection through TestScene's
 * helpers and Touch taps, starting each test from a new-player game. The first test follows one
 * quest from choosing it to sending, finishing on the timer and claiming, and checks the popup
 * texts, the building's context UI and the analytics event. The second fills the archer pedestal
 * and checks that the archer then reaches the collection and the quest team. The other two read
 * the details of one HUD mission and check which hero cards are clickable. UI objects are found by
 * name and read through their Text component.
 */
using System.Linq;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The hero quest popup, the mission details and the hero collection's cards on the new
    /// player's map, clicked as the host clicks: only active, enabled buttons.
    /// </summary>
    public class QuestMissionTests
    {
        /// <summary>
        /// The building's quest state shows as the name of the context UI view under its transform
        /// (idle, cooldown or complete), so the tests compare that name rather than any text.
        /// </summary>
        private static string BoardUI(GameEntity board)
        {
            return board.transform.GetComponentInChildren<ContextUIView>().name;
        }

        [Fact]
        public void HeroesSentOnAQuestAreAwayUntilItsLootIsClaimed()
        {
            MergeKingdomMain main = TestScene.StartGame();
            // Reaches the Adjust implementation behind the analytics service so the test can read
            // the events it recorded in SentEvents; either cast throws if the registered object is
            // of another type.
            var adjust = (AdjustAnalyticsAdapter)((AnalyticsService)ServiceLocator.Instance.GetService<IAnalyticsService>()).GetImplementationById("Adjust");
            GameEntity board = main.worldController.GetEntityInScene("hero_quest_building", true);
            int wood = main.worldController.GetEntitiesInScene("wood_1", false).Count;

            // The tap opens the quest list; its first item is the quest selected next.
            Touch.Tap(main, board.row, board.col);
            Assert.Equal("Forest Patrol 50", TestScene.TextOf("ui.game.hero_quest_list_items.0"));
            TestScene.Click("ui.game.hero_quest_list_items.0");
            Assert.Equal("knight_hut_1 54 unlocked", TestScene.TextOf("ui.game.hero_quest.hero_list_items.0"));
            // Two hero items are clicked, but the team text below shows only the knight, so on
            // this map the second item adds no one.
            TestScene.Click("ui.game.hero_quest.hero_list_items.0");
            TestScene.Click("ui.game.hero_quest.hero_list_items.1");
            Assert.Equal("knight_hut_1", TestScene.TextOf("heroQuestTeam"));
            // Sending starts the quest.
            TestScene.Click("heroQuestSend");

            Assert.Equal("in_progress", TestScene.TextOf("heroQuestState"));
            // While the knight is away it leaves the head of the hero list, and the archer
            // pedestal entry moves up to index 0.
            Assert.Equal("archer_pedestal 0 locked 1/3", TestScene.TextOf("ui.game.hero_quest.hero_list_items.0"));
            Assert.Equal("heroQuestBuidlingCooldown", BoardUI(board));
            // The send records a "quests" event of type in_progress that names the knight as
            // hero_1.
            Assert.Contains(adjust.SentEvents, e => e.Key == "quests" && e.Value["type"] == "in_progress" && e.Value["percent"] == "108" && e.Value["hero_1"] == "knight_hut_1_s0_e0");

            // A single 61 s frame carries the quest past its timer, so the state reads completed
            // after one step.
            PlayerLoop.RunFrame(61f);
            Assert.Equal("completed", TestScene.TextOf("heroQuestState"));
            Assert.Equal("heroQuestBuidlingComplete", BoardUI(board));

            // Reopened, the popup shows no affinity; the completed quest's knight is still away.
            TestScene.Click("close");
            // Close dismissed the popup, so the building is tapped again to reopen it.
            Touch.Tap(main, board.row, board.col);
            Assert.Equal("", TestScene.TextOf("heroQuestAffinity"));
            TestScene.Click("ui.game.hero_quest_list_items.0");
            Assert.Equal("archer_pedestal 0 locked 1/3", TestScene.TextOf("ui.game.hero_quest.hero_list_items.0"));

            // Claiming returns the quest to idle and puts the knight back at index 0. The wood
            // count rises by 2 over the count taken before the quest was sent.
            TestScene.Click("heroQuestClaim");
            Assert.Equal("idle", TestScene.TextOf("heroQuestState"));
            Assert.Equal("knight_hut_1 54 unlocked", TestScene.TextOf("ui.game.hero_quest.hero_list_items.0"));
            Assert.Equal("heroQuestBuidlingIdle", BoardUI(board));
            Assert.Equal(wood + 2, main.worldController.GetEntitiesInScene("wood_1", false).Count);
        }

        [Fact]
        public void TappingBothArcherStonesFillsThePedestalWhoseCrackedTapBringsTheArcherToTheQuests()
        {
            MergeKingdomMain main = TestScene.StartGame();
            GameEntity pedestal = main.worldController.GetEntityInScene("archer_pedestal", true);

            // Tapping every archer stone on the map charges the pedestal, and together they bring
            // it to 3 charges.
            foreach (GameEntity stone in main.worldController.GetEntitiesInScene("archer_stone", true))
            {
                Touch.Tap(main, stone.row, stone.col);
            }
            Assert.Equal(3, pedestal.heroPedestal.currentCharges);
            // The full pedestal turns into the cracked one 1.5 s later.
            TestScene.RunFrames(60);
            GameEntity cracked = main.worldController.GetEntityInScene("archer_pedestal_cracked", true);
            // Tapping the cracked pedestal places archer_hut_1 on the map.
            Touch.Tap(main, cracked.row, cracked.col);

            Assert.NotNull(main.worldController.GetEntityInScene("archer_hut_1", true));
            TestScene.Click("heroCollectionButton");
            // Collection item 1 is now a clickable card, because a card is a button only once its
            // hero is owned.
            TestScene.Click("game.ui.context.heroesCollection_item.1");
            Assert.Equal("Archer", TestScene.TextOf("heroName"));
            TestScene.Click("close");
            GameEntity board = main.worldController.GetEntityInScene("hero_quest_building", true);
            Touch.Tap(main, board.row, board.col);
            TestScene.Click("ui.game.hero_quest_list_items.0");
            TestScene.Click("ui.game.hero_quest.hero_list_items.0");
            TestScene.Click("ui.game.hero_quest.hero_list_items.1");
            // With the archer owned, the same two clicks that gave only the knight in the first
            // test now put both heroes in the team.
            Assert.Equal("knight_hut_1, archer_hut_1", TestScene.TextOf("heroQuestTeam"));
        }

        [Fact]
        public void TheMissionDetailsShowTheSelectedMission()
        {
            TestScene.StartGame();
            // Finds the HUD list item whose bound ".id" value is mission_grow_pine, so the test
            // does not depend on list order; First throws if no item matches.
            string item = PlayerLoop.SceneObjects.First(o => o.name.StartsWith(UIDataContext.MISSION_HUD_LIST_ITEM_KEY) && UIDataContext.instance.GetValue<string>(o.name + ".id") == "mission_grow_pine").name;

            TestScene.Click(item);

            Assert.Equal("Grow a pine", TestScene.TextOf("missionTitle"));
            Assert.Equal("0/1", TestScene.TextOf("missionProgress"));
            Assert.Equal("Images/pine_tree_2", TestScene.TextOf("missionReferenceImage"));
            // Selected-loot items are bound under the key plus an index suffix, and ".0" is the
            // first loot entry.
            Assert.Equal("Images/pine_tree_1 x2", TestScene.TextOf(UIDataContext.MISSION_SELECTED_LOOT_LIST_ITEM_KEY + ".0"));
        }

        [Fact]
        public void OnlyTheCardsOfOwnedHeroesAreButtons()
        {
            TestScene.StartGame();
            TestScene.Click("heroCollectionButton");

            // On a new map item 1 is the unowned archer: its card text starts with heroDiscovered
            // and it is not a clickable button, while item 0 is.
            Assert.StartsWith("heroDiscovered", TestScene.TextOf("game.ui.context.heroesCollection_item.1"));
            Assert.False(TestScene.Clickable("game.ui.context.heroesCollection_item.1"));
            Assert.True(TestScene.Clickable("game.ui.context.heroesCollection_item.0"));
        }
    }
}
