/*
 * Plays the new-player world through Touch taps and drags and through direct controller calls. It
 * checks grid occupancy, spawned loot, floating texts, movement tweens, and saving and restoring.
 * FillEmptyCells lets two tests fill every empty cell with saplings so that no room is left.
 * WorldObjects turns the GameObject entities into sorted id@row,col strings so the world can be
 * compared across a quit and restart. Touch converts a cell to a screen point through the main
 * camera and the isometric transform, then sends mouse down, moves and up through Input, one frame
 * each.
 */
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The kingdom world as the game's start builds it (the new player's map from the default
    /// game data), played with touches through the engine's input and frames.
    /// </summary>
    public class WorldTests
    {
        [Fact]
        public void TappingAChestSpawnsItsLootOnEmptyCells()
        {
            var main = TestScene.StartGame();
            // Counts are taken before the tap so the assertions check deltas: the chest adds 2
            // pines and 1 coin.
            var chestCell = main.worldController.GetEntityInScene("chest_wood", true).cell;
            int pines = main.worldController.GetEntitiesInScene("pine_tree_1", false).Count;
            int coins = main.worldController.GetEntitiesInScene("coin_1", false).Count;

            Touch.Tap(main, chestCell.row, chestCell.column);

            Assert.Null(main.worldController.GetEntityInScene("chest_wood", false));
            var newPines = main.worldController.GetEntitiesInScene("pine_tree_1", false);
            var newCoins = main.worldController.GetEntitiesInScene("coin_1", false);
            Assert.Equal(pines + 2, newPines.Count);
            Assert.Equal(coins + 1, newCoins.Count);
            // The chest's cell does not stay empty once the chest is removed. Every new pine and
            // coin sits on a live cell and is that cell's occupant.
            Assert.NotNull(chestCell.GetOccupant());
            foreach (var spawned in newPines.Concat(newCoins))
            {
                Assert.False(spawned.cell.IsDead());
                Assert.Same(spawned, spawned.cell.GetOccupant());
            }
        }

        [Fact]
        public void TappingWithNoFreeCellShowsNoSpace()
        {
            var main = TestScene.StartGame();
            // With i_leave 0 every empty cell gets a sapling. The forge stays on its dead cell,
            // and tapping it then shows No Space! while crafting stays disabled.
            FillEmptyCells(main, 0);
            var forge = main.worldController.GetEntityInScene("old_forge", false);
            Assert.True(forge.cell.IsDead());

            Touch.Tap(main, forge.row, forge.col);

            Assert.Contains(PlayerLoop.SceneObjects, o => o.name == "floating_text" && o.GetComponent<Text>().text == "No Space!");
            Assert.False(main.dataProvider.IsCraftingEnabled());
        }

        [Fact]
        public void SagaRewardsWithNoSagaChestAndNoFreeCellShowNoSpace()
        {
            var main = TestScene.StartGame();
            FillEmptyCells(main, 0);

            // The action runs with a null cell and a zero position. Each of the two no-space
            // assertions matches its own exact text, including case.
            main.actionController.HandleAction("add_saga_rewards", (BrataRen.MergeKingdom.Controllers.Grid.Cell)null, Vector3.zero);

            Assert.Contains(PlayerLoop.SceneObjects, o => o.name == "floating_text" && o.GetComponent<Text>().text == "No space!");
        }

        [Fact]
        public void DraggingASeedBagPlantsASaplingOnTheDropCell()
        {
            var main = TestScene.StartGame();
            var from = main.worldController.GetEntityInScene("seed_bag", true).cell;
            var drop = main.worldController.GetClosestEmptyCell(0, 3);

            Touch.Drag(main, from.row, from.column, drop.row, drop.column);

            Assert.Null(main.worldController.GetEntityInScene("seed_bag", false));
            Assert.True(from.IsEmpty());
            // The seed bag is consumed, its cell is left empty, and the drop cell now holds a
            // pine_tree_1.
            Assert.Equal("pine_tree_1", drop.GetOccupant().gameObject.id);
        }

        [Fact]
        public void AnObjectWithoutAKnightWalksToItsTargetCellAtSpeedOne()
        {
            var main = TestScene.StartGame();
            var bag = main.worldController.GetEntityInScene("seed_bag", true);
            var target = main.worldController.GetClosestEmptyCell(bag.row, bag.col);
            // Distance from the bag's current position to the target cell's world position. At
            // speed one the tween lasts this many seconds, and distance*30 frames of 1/30 s cover
            // it: for a distance of 1.5, (int)45 + 2 = 47 frames, about 1.57 s. The 2 extra frames
            // absorb the truncation.
            float distance = Vector3.Distance(bag.GetPosition(), main.worldController.GetWorldPosOfCell(target));
            bag.AddPathFinder(target, Vector3.zero);

            bag.TweenToTarget(main.worldController, Vector3.zero);
            TestScene.RunFrames((int)(distance * 30) + 2);

            // The duration must equal the distance to 3 decimal places.
            Assert.Equal(distance, bag.tween.duration, 3);
            Assert.True(bag.HasReachedDestination());
        }

        [Fact]
        public void QuittingAndStartingAgainRestoresTheWorldAndCurrencies()
        {
            var main = TestScene.StartGame();
            var chest = main.worldController.GetEntityInScene("chest_wood", true);
            Touch.Tap(main, chest.row, chest.col);
            var coin = main.worldController.GetEntityInScene("coin_1", true);
            Touch.Tap(main, coin.row, coin.col);
            TestScene.RunFrames(60);
            var world = WorldObjects();
            // The soft currency must differ from 100 before the quit, so the restored value that
            // is compared later is one the taps changed.
            var currencies = (main.dataProvider.GetSoftCurrency(), main.dataProvider.GetHardCurrency());
            Assert.NotEqual(100d, currencies.Item1);
            // StartGame(false) keeps the same persistent folder and only resets the scene, the
            // services and the prefs, so the second start reads what this quit left.
            PlayerLoop.SendApplicationQuit();

            var next = TestScene.StartGame(false);

            Assert.False(next.persistenceManager.IsNewPlayer);
            // Both worlds are sorted string lists, so the entity order does not matter.
            Assert.Equal(world, WorldObjects());
            Assert.Equal(currencies, (next.dataProvider.GetSoftCurrency(), next.dataProvider.GetHardCurrency()));
        }

        /// <summary>
        /// Plants a sapling on each empty cell but the first i_leave ones.
        /// </summary>
        public static void FillEmptyCells(MergeKingdomMain main, int i_leave)
        {
            // GetAllEmptyCells decides which cells Skip leaves free. Each sapling is created for
            // its cell and then positioned on it.
            foreach (var cell in main.gridController.GetAllEmptyCells().Skip(i_leave))
            {
                var tree = main.objectFactory.CreateGridEntity(main.dataProvider.GetObject("pine_tree_1"), null, true, cell);
                main.worldController.SetEntityPosition(tree, cell.row, cell.column);
            }
        }

        private static List<string> WorldObjects()
        {
            // Entities without a cell appear as id@-, and sorting makes two worlds comparable
            // whatever order the context returns them in.
            return Contexts.sharedInstance.game.GetEntities(GameMatcher.GameObject)
                .Select(e => e.gameObject.id + "@" + (e.cell != null ? e.row + "," + e.col : "-")).OrderBy(s => s).ToList();
        }
    }

    /// <summary>
    /// A player's touches on the screen position of a cell, as the host sends them: the mouse
    /// through UnityEngine.Input, one frame per step.
    /// </summary>
    internal static class Touch
    {
        /// <summary>
        /// Projects the cell's isometric world center through Camera.main to a screen point.
        /// </summary>
        public static Vector3 ScreenPosOfCell(MergeKingdomMain main, int row, int column)
        {
            return Camera.main.WorldToScreenPoint(main.isoTransform.CartToIsoCenter(row, column));
        }

        public static void Tap(MergeKingdomMain main, int row, int column)
        {
            Vector3 screen = ScreenPosOfCell(main, row, column);
            // The press and the release fall on the same point in successive frames, so the input
            // reads this as a tap rather than a drag.
            Input.SetMouse(screen, true);
            TestScene.RunFrames(1);
            Input.SetMouse(screen, false);
            TestScene.RunFrames(1);
        }

        public static void Drag(MergeKingdomMain main, int fromRow, int fromColumn, int toRow, int toColumn)
        {
            Vector3 from = ScreenPosOfCell(main, fromRow, fromColumn);
            Vector3 to = ScreenPosOfCell(main, toRow, toColumn);
            // Presses at the source, holds through a midpoint frame and the destination frame,
            // then releases at the destination: four frames in all, so the move spans more than
            // one frame.
            Input.SetMouse(from, true);
            TestScene.RunFrames(1);
            Input.SetMouse((from + to) * 0.5f, true);
            TestScene.RunFrames(1);
            Input.SetMouse(to, true);
            TestScene.RunFrames(1);
            Input.SetMouse(to, false);
            TestScene.RunFrames(1);
        }
    }
}
