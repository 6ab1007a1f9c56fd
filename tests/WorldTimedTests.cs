/*
 * Tests start a game through TestScene, then tap cells, send an action, run frames or simulate a
 * quit. A second start with StartGame(false) then checks what came back: currency, cell occupants,
 * cell locks, container counts and a container's label. Loot bubbles are read from the shared
 * Contexts instance. Each test asserts exact values, so the expected numbers depend on the new
 * player's map.
 */
using System.Linq;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// Timed actions, collected items and container counts on the new player's map, through the
    /// game's start and a second start.
    /// </summary>
    public class WorldTimedTests
    {
        [Fact]
        public void AnEmptiedTreasuryChargesOnceItsTimeHasPassed()
        {
            var main = TestScene.StartGame();
            var treasury = main.worldController.GetEntityInScene("treasury", true);
            // The assertion below expects this one tap to take every object out of the treasury.
            Touch.Tap(main, treasury.row, treasury.col);
            Assert.Equal(0, treasury.objectContainer.currObjectCount);

            // The assertion below holds only if these frames cover the treasury's charge time.
            TestScene.RunFrames(310);

            Assert.Equal(5, treasury.objectContainer.currObjectCount);
        }

        [Fact]
        public void ACoinCollectedJustBeforeQuittingIsNotThereAgain()
        {
            var main = TestScene.StartGame();
            var coin = main.worldController.GetEntityInScene("coin_1", true);
            var cell = coin.cell;
            // The second tap finds the coin already paid and flying off.
            Touch.Tap(main, cell.row, cell.column);
            Touch.Tap(main, cell.row, cell.column);
            // A hero stone flies with its cell locked.
            var stoneCell = main.worldController.GetEntityInScene("knight_stone", true).cell;
            Touch.Tap(main, stoneCell.row, stoneCell.column);
            // The quit comes while the coin and the stone are still in flight, so the second start
            // must settle both.
            PlayerLoop.SendApplicationQuit();

            var next = TestScene.StartGame(false);

            // The coin must pay out once despite the two taps, and neither its cell nor the
            // stone's cell may keep an occupant or a lock.
            Assert.Equal(105d, next.dataProvider.GetSoftCurrency());
            Assert.Null(next.gridController.GetCell(cell.row, cell.column).GetOccupant());
            Assert.Null(next.gridController.GetCell(stoneCell.row, stoneCell.column).GetOccupant());
            Assert.False(next.gridController.GetCell(stoneCell.row, stoneCell.column).IsLocked);
        }

        [Fact]
        public void AContainerReleasingMoreThanTheFreeCellsPutsItsItemsInALootBubble()
        {
            var main = TestScene.StartGame();
            var tree = main.worldController.GetEntityInScene("phoenix_tree", true);
            // Fewer cells are to be left free than the two spirits the tree will release.
            WorldTests.FillEmptyCells(main, 1);
            int spirits = main.worldController.GetEntitiesInScene("phoenix_spirit_1", false).Count;

            // The test expects this action with resultCount -2 to empty the tree and release two
            // spirits.
            main.actionController.HandleAction(new ActionData { type = ActionType.CONTAINER_SIZE, resultCount = -2 }, tree.cell, tree.GetPosition(), tree);

            // Spirits that found no cell are counted inside loot bubbles, summed over every bubble
            // entity.
            int inBubbles = Contexts.sharedInstance.game.GetEntities(GameMatcher.LootContainer).Sum(b => b.lootContainer.loot.Count(id => id == "phoenix_spirit_1"));
            Assert.Equal(0, tree.objectContainer.currObjectCount);
            Assert.Equal(spirits + 2, main.worldController.GetEntitiesInScene("phoenix_spirit_1", false).Count + inBubbles);
        }

        [Fact]
        public void RestoredContainersShowTheirCount()
        {
            TestScene.StartGame();
            PlayerLoop.SendApplicationQuit();

            var next = TestScene.StartGame(false);

            // Checks the shown label rather than the stored count after the restart.
            Assert.Equal("10/50", next.worldController.GetEntityInScene("treasury", true).viewObject.GetComponent<Text>().text);
        }
    }
}
