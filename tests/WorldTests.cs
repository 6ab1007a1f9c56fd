using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Audio;
using BrataRen.Framework.GUI;
using BrataRen.Framework.IsoMath;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Tracker;
using Entitas;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The kingdom world as the start joins it, played through the touch dispatch: the new
    /// player's map from the default game data.
    /// </summary>
    public class WorldTests
    {
        [Fact]
        public void TappingAChestSpawnsItsLootOnEmptyCells()
        {
            var game = WorldGame.Start();
            var chest = game.World.GetEntityInScene("chest_wood", true);
            var chestCell = chest.cell;
            int pines = game.World.GetEntitiesInScene("pine_tree_1", false).Count;
            int coins = game.World.GetEntitiesInScene("coin_1", false).Count;

            game.Tap(chestCell.row, chestCell.column);

            Assert.Null(game.World.GetEntityInScene("chest_wood", false));
            var newPines = game.World.GetEntitiesInScene("pine_tree_1", false);
            var newCoins = game.World.GetEntitiesInScene("coin_1", false);
            Assert.Equal(pines + 2, newPines.Count);
            Assert.Equal(coins + 1, newCoins.Count);
            Assert.Same(newPines.Concat(newCoins).First(e => e.cell == chestCell), chestCell.GetOccupant());
            foreach (var spawned in newPines.Concat(newCoins))
            {
                Assert.False(spawned.cell.IsDead());
                Assert.Same(spawned, spawned.cell.GetOccupant());
                Assert.Equal((Vector3)game.Iso.CartToIsoCenter(spawned.row, spawned.col), spawned.GetPosition());
            }
        }

        [Fact]
        public void TappingWithNoFreeCellShowsNoSpace()
        {
            var game = WorldGame.Start();
            foreach (var cell in game.Grid.GetAllEmptyCells())
            {
                var tree = game.Factory.CreateGridEntity(game.Data.GetObject("pine_tree_1"), null, true, cell);
                game.World.SetEntityPosition(tree, cell.row, cell.column);
            }

            Assert.Empty(game.Grid.GetAllEmptyCells());
            var forge = game.World.GetEntityInScene("old_forge", false);
            Assert.True(forge.cell.IsDead());

            game.Tap(forge.row, forge.col);

            Assert.Contains(PlayerLoop.SceneObjects, o => o.name == "floating_text" && o.GetComponent<Text>().text == "No Space!");
            Assert.False(game.Data.IsCraftingEnabled());
        }

        [Fact]
        public void DraggingASeedBagPlantsASaplingOnTheDropCell()
        {
            var game = WorldGame.Start();
            var seedBag = game.World.GetEntityInScene("seed_bag", true);
            var from = seedBag.cell;
            var drop = game.World.GetClosestEmptyCell(0, 3);
            Assert.NotNull(drop);

            game.Drag(from.row, from.column, drop.row, drop.column);

            Assert.Null(game.World.GetEntityInScene("seed_bag", false));
            Assert.True(from.IsEmpty());
            Assert.Equal("pine_tree_1", drop.GetOccupant().gameObject.id);
        }

        [Fact]
        public void APhoenixSpiritHealsTheDeadLandAndTheDiscoveryGivesExperience()
        {
            var game = WorldGame.Start();
            var spirit = game.World.GetEntityInScene("phoenix_spirit_1", true);
            var deadCell = game.World.GetClosestDeadCell(spirit.row, spirit.col);
            Assert.True(deadCell.IsDead());
            Assert.Equal("old_forge", deadCell.GetOccupant().gameObject.id);
            int experience = game.Data.GetPlayerData().experience;
            int deadTiles = PlayerLoop.SceneObjects.Count(o => o.name == "dead_land");

            game.Tap(spirit.row, spirit.col);
            Assert.Single(Contexts.sharedInstance.game.GetEntities(GameMatcher.Phoenix));
            game.RunFrames(30);

            Assert.Empty(Contexts.sharedInstance.game.GetEntities(GameMatcher.Phoenix));
            Assert.False(deadCell.IsDead());
            Assert.True(deadCell.GetOccupant().isEntityIsHealed);
            Assert.Equal(deadTiles - 1, PlayerLoop.SceneObjects.Count(o => o.name == "dead_land"));
            Assert.Equal(experience + game.Data.GetObject("old_forge").xpOnDiscovery, game.Data.GetPlayerData().experience);
        }

        [Fact]
        public void ASavedWorldIsBuiltAgainOnTheNextStart()
        {
            var game = WorldGame.Start();
            var chest = game.World.GetEntityInScene("chest_wood", true);
            game.Tap(chest.row, chest.col);
            game.Persistence.SavePlayerData(true);
            var saved = Contexts.sharedInstance.game.GetEntities(GameMatcher.GameObject)
                .Select(e => e.gameObject.id + "@" + (e.cell != null ? e.row + "," + e.col : "-")).OrderBy(s => s).ToList();

            var next = WorldGame.Start(false);

            Assert.False(next.Persistence.IsNewPlayer);
            Assert.Equal(saved, Contexts.sharedInstance.game.GetEntities(GameMatcher.GameObject)
                .Select(e => e.gameObject.id + "@" + (e.cell != null ? e.row + "," + e.col : "-")).OrderBy(s => s).ToList());
        }
    }

    /// <summary>
    /// The world's part of the game's start, in the start's order, driven by the engine's frames.
    /// </summary>
    internal sealed class WorldGame
    {
        public DataProvider Data;
        public PersistenceManager Persistence;
        public IsoTransform Iso;
        public GridController Grid;
        public WorldController World;
        public ObjectFactory Factory;
        public Systems Systems;

        public static WorldGame Start(bool newPlayer = true)
        {
            if (newPlayer)
            {
                TestScene.NewPersistentFolder();
            }
            else
            {
                PlayerLoop.Reset();
                ServiceLocator.Reset();
                PlayerPrefs.Reload();
            }

            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities())
            {
                Contexts.sharedInstance.game.DestroyEntity(entity);
            }

            var game = new WorldGame();
            var locator = ServiceLocator.Instance;
            var database = new PlayerPrefsDB();
            database.Awake();
            locator.RegisterService<IPersistencyService>(database);
            locator.RegisterService<IAnalyticsService>(new AnalyticsService());
            game.Data = new DataProvider("Data/default/");
            game.Data.Init();
            locator.RegisterService(game.Data);
            locator.RegisterService(new GameObject("GUI").AddComponent<GramGUI>());
            new UIDataContext("ui");
            game.Iso = new IsoTransform();
            locator.RegisterService(game.Iso);
            locator.RegisterService(new AudioService());

            game.Persistence = new PersistenceManager(game.Data, database);
            game.Grid = new GridController();
            game.Factory = new ObjectFactory(game.Grid);
            locator.RegisterService(game.Factory);
            var gridRender = new GridRenderController(game.Grid);
            game.World = new WorldController(game.Grid);
            game.World.BuildWorld(game.Persistence.PlayerData);
            gridRender.RenderGrid();
            var missions = new MissionController();
            missions.LoadMissions(game.Persistence.PlayerData.missions);
            game.Persistence.AttachWorld(game.Grid);
            GameTracker.WorldController = game.World;
            GameTracker.Initialize();

            var heal = new HealController(game.Grid, gridRender, game.World, missions, game.Persistence);
            var action = new ActionController(game.World, game.Grid, heal, missions, new ContainerStateController(), game.Persistence, gridRender, new ObjectUITweenController(), new CameraContainerController());
            heal.actionController = action;
            heal.vialOfKnowledgeController = new VialOfKnowledgeController();
            var input = new InputController(game.World);
            input.Register(heal);
            input.Register(action);
            game.Systems = new Systems().Add(action).Add(heal).Add(new MovementSystem()).Add(input);
            game.Systems.Initialize();
            new GameObject("Main").AddComponent<SystemsRunner>().systems = game.Systems;
            return game;
        }

        public Vector3 ScreenPosOfCell(int row, int column)
        {
            return Camera.main.WorldToScreenPoint(Iso.CartToIsoCenter(row, column));
        }

        public void Tap(int row, int column)
        {
            Vector3 screen = ScreenPosOfCell(row, column);
            Input.SetMouse(screen, true);
            RunFrames(1);
            Input.SetMouse(screen, false);
            RunFrames(1);
        }

        public void Drag(int fromRow, int fromColumn, int toRow, int toColumn)
        {
            Vector3 from = ScreenPosOfCell(fromRow, fromColumn);
            Vector3 to = ScreenPosOfCell(toRow, toColumn);
            Input.SetMouse(from, true);
            RunFrames(1);
            Input.SetMouse((from + to) * 0.5f, true);
            RunFrames(1);
            Input.SetMouse(to, true);
            RunFrames(1);
            Input.SetMouse(to, false);
            RunFrames(1);
        }

        public void RunFrames(int count)
        {
            TestScene.RunFrames(count);
        }
    }

    /// <summary>
    /// Runs the systems each frame, as the start does.
    /// </summary>
    internal sealed class SystemsRunner : MonoBehaviour
    {
        public Systems systems;

        private void Update()
        {
            if (systems != null)
            {
                systems.Execute();
            }
        }
    }
}
