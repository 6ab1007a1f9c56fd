/*
 * Answers its queries by scanning the game context's entity groups and the cells held by the
 * GridController, with no cache, so where one entity is returned it is the first match in group
 * order. Cell and world positions convert through the shared IsoTransform, whose origin BuildWorld
 * sets from the grid size, so BuildWorld prepares both the grid and the origin for every later
 * cell lookup. The nearest-cell searches share one helper that takes an accept test and compares
 * squared grid distances. SetEntityPosition updates grid occupancy through the GridController
 * before it moves the view.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.IsoMath;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Controllers.Grid;
using BrataRen.MergeKingdom.Data;
using Entitas;
using UnityEngine;

namespace BrataRen.MergeKingdom.Controllers
{
    /// <summary>
    /// Answers where things are in the kingdom: the entities on the map (by id, type, hero,
    /// pedestal, hut), the cells around a cell (closest empty, closest dead, random empty) and the
    /// world position of a cell; and moves a grid entity to another cell. "onlyHealed" leaves out
    /// entities that still stand on dead land (not yet healed).
    /// </summary>
    public class WorldController
    {
        /// <summary>
        /// Seconds a tweened SetEntityPosition takes, whatever the distance.
        /// </summary>
        public const float MOVE_TO_CELL_TIME = 0.3f;

        private GridController gridController;
        private IsoTransform isoTransform;

        public WorldController(GridController gridController)
        {
            this.gridController = gridController;
            isoTransform = ServiceLocator.Instance.GetService<IsoTransform>();
        }

        /// <summary>
        /// The group is fetched on each access; Entitas contexts cache groups per matcher, so this
        /// is a lookup, not a new collection.
        /// </summary>
        private static IGroup<GameEntity> GameObjects
        {
            get { return Contexts.sharedInstance.game.GetGroup(GameMatcher.GameObject); }
        }

        /// <summary>
        /// With onlyHealed false every entity passes; with it true, only those flagged
        /// isEntityIsHealed pass.
        /// </summary>
        private static bool IsHealedEnough(GameEntity entity, bool onlyHealed)
        {
            return !onlyHealed || entity.isEntityIsHealed;
        }

        /// <summary>
        /// Builds the world the save describes: the grid (centred on the world origin), then the
        /// saved objects on their cells (or, without a cell, where they stood) and the knights in
        /// their homes. Objects whose data is gone are left out.
        /// </summary>
        public void BuildWorld(PlayerData playerData)
        {
            // The grid is initialized first, since the cell lookups for saved objects below read
            // it.
            gridController.Initialize(playerData.gridRows, playerData.gridColumns, playerData.cells);
            // The y offset is a quarter tile height per row plus column: 10 rows, 6 columns and
            // tileHeight 1 give origin (0, 4). It is set before any object below is placed.
            isoTransform.origin = new Vector2(0f, (playerData.gridRows + playerData.gridColumns) * isoTransform.tileHeight * 0.25f);

            ObjectFactory objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
            DataProvider dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            foreach (MapObjectData mapObject in playerData.mapObjects)
            {
                ObjectDataVO objectData = dataProvider.GetObject(mapObject.id);
                if (objectData == null)
                {
                    Debug.LogWarning("World: no object data for saved object " + mapObject.id);
                    continue;
                }

                // When no cell is found (null), the object takes the cell-less branch and stands
                // at its saved x, y.
                Cell cell = mapObject.HasCell ? gridController.GetCell(mapObject.row, mapObject.column) : null;
                if (cell != null)
                {
                    objectFactory.CreateGridEntity(objectData, mapObject, false, cell);
                }
                else
                {
                    // Loot bubbles have their own factory call; any other cell-less object is made
                    // as a grid entity with no record and no cell, and the record is then applied
                    // by ApplyTo.
                    GameEntity entity = objectData.objectType == GameObjectType.LOOT_BUBBLE ? objectFactory.CreateLootBubbleEntity(objectData) : objectFactory.CreateGridEntity(objectData, null, false, null);
                    mapObject.ApplyTo(entity);
                    entity.SetPosition(new Vector3(mapObject.x, mapObject.y, 0f));
                }
            }

            // Knights come after all map objects, so the home looked up by unique id has already
            // been created; an unmatched id gives a null home.
            foreach (MapObjectData knightObject in playerData.knightObjects)
            {
                ObjectDataVO objectData = dataProvider.GetObject(knightObject.id);
                if (objectData != null)
                {
                    GameEntity home = GetEntityByUniqueId(knightObject.homeUniqueId);
                    GameEntity knight = objectFactory.CreateHarvesterEntity(objectData, knightObject, home);
                    knight.SetPosition(new Vector3(knightObject.x, knightObject.y, 0f));
                }
            }
        }

        #region Entities
        /// <summary>
        /// Scans every game object; the first with that unique id wins, or null when none has it.
        /// </summary>
        public GameEntity GetEntityByUniqueId(long uniqueId)
        {
            foreach (GameEntity entity in GameObjects)
            {
                if (entity.gameObject.uniqueId == uniqueId)
                {
                    return entity;
                }
            }

            return null;
        }

        public GameEntity[] GetAllHeroesInScene()
        {
            // Unlike the pedestal query, this one has no healing filter.
            return Contexts.sharedInstance.game.GetEntities(GameMatcher.AllOf(GameMatcher.GameObject, GameMatcher.HeroLevel));
        }

        public GameEntity[] GetAllHeroPedestalObjects(bool onlyHealed)
        {
            List<GameEntity> pedestals = new List<GameEntity>();
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.AllOf(GameMatcher.GameObject, GameMatcher.HeroPedestal)))
            {
                if (IsHealedEnough(entity, onlyHealed))
                {
                    pedestals.Add(entity);
                }
            }

            return pedestals.ToArray();
        }

        /// <summary>
        /// onlyHealed defaults to true only in this query.
        /// </summary>
        public GameEntity GetEntityOfType(GameObjectType type, bool onlyHealed = true)
        {
            foreach (GameEntity entity in GameObjects)
            {
                if (entity.gameObject.type == type && IsHealedEnough(entity, onlyHealed))
                {
                    return entity;
                }
            }

            return null;
        }

        public List<GameEntity> GetEntitiesInScene(string id, bool onlyHealed)
        {
            List<GameEntity> found = new List<GameEntity>();
            foreach (GameEntity entity in GameObjects)
            {
                if (entity.gameObject.id == id && IsHealedEnough(entity, onlyHealed))
                {
                    found.Add(entity);
                }
            }

            return found;
        }

        public GameEntity GetEntityInScene(string id, bool onlyHealed)
        {
            foreach (GameEntity entity in GameObjects)
            {
                if (entity.gameObject.id == id && IsHealedEnough(entity, onlyHealed))
                {
                    return entity;
                }
            }

            return null;
        }

        /// <summary>
        /// It runs the same scan as GetEntityInScene.
        /// </summary>
        public GameEntity GetEntitiyInSceneFast(string id, bool onlyHealed)
        {
            return GetEntityInScene(id, onlyHealed);
        }

        /// <summary>
        /// The hut housing the hero with that object id, else the hero's own entity.
        /// </summary>
        public GameEntity GetEntitiyHutInSceneFast(string heroId, bool onlyHealed)
        {
            // Huts are matched by harvestersId; when none matches, the hero entity itself is
            // searched for under the same onlyHealed rule.
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities(GameMatcher.AllOf(GameMatcher.GameObject, GameMatcher.Hut)))
            {
                if (entity.hut.harvestersId == heroId && IsHealedEnough(entity, onlyHealed))
                {
                    return entity;
                }
            }

            return GetEntityInScene(heroId, onlyHealed);
        }
        #endregion

        #region Cells
        public Vector3 GetWorldPosOfCell(Cell cell)
        {
            return isoTransform.CartToIsoCenter(cell.row, cell.column);
        }

        public Cell GetCell(Vector3 worldPos)
        {
            // The int cast truncates towards zero: 2.7 becomes 2, but -0.5 becomes 0, so a point
            // just before row 0 still maps to row 0.
            Vector2 cart = isoTransform.IsoToCart(worldPos);
            return gridController.GetCell((int)cart.x, (int)cart.y);
        }

        public Cell GetRandomEmptyCell()
        {
            List<Cell> empty = gridController.GetAllEmptyCells();
            // Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
            // Count-1; an empty list gives null.
            return empty.Count > 0 ? empty[UnityEngine.Random.Range(0, empty.Count)] : null;
        }

        /// <summary>
        /// The free cell nearest to (row, column), the cell itself included; null when the grid has
        /// none.
        /// </summary>
        public Cell GetClosestEmptyCell(int row, int column)
        {
            // IsFree decides which cells are free; distance and ties follow GetClosest.
            return GetClosest(row, column, GridController.IsFree);
        }

        /// <summary>
        /// The dead land cell nearest to (row, column) that no cloud covers, other than ignoreCell.
        /// </summary>
        public Cell GetClosestDeadCell(int row, int column, Cell ignoreCell = null)
        {
            // Void cells and cells under a visible cloud are skipped; HasCloudAt scans every cloud
            // for each dead cell tested.
            return GetClosest(row, column, (cell) => cell != ignoreCell && cell.IsDead() && !cell.IsVoidCell() && !HasCloudAt(cell.row, cell.column));
        }

        /// <summary>
        /// Distance is the squared grid distance, which needs no square root: from (2,2), cell
        /// (3,4) scores 1+4=5 and (4,2) scores 4, so (4,2) wins. Because the test is strict, a tie
        /// keeps the cell met first in GetAllCells order.
        /// </summary>
        private Cell GetClosest(int row, int column, Func<Cell, bool> accept)
        {
            Cell closest = null;
            int closestDistance = int.MaxValue;
            foreach (Cell cell in gridController.GetAllCells())
            {
                if (!accept(cell))
                {
                    continue;
                }

                int distance = ((cell.row - row) * (cell.row - row)) + ((cell.column - column) * (cell.column - column));
                if (distance < closestDistance)
                {
                    closest = cell;
                    closestDistance = distance;
                }
            }

            return closest;
        }

        public bool IsThereFreeSpaceNearCell(Cell cell)
        {
            return gridController.GetAllEmptyCells().Count > 0;
        }

        public bool HasCloudAt(int row, int column)
        {
            foreach (GameEntity cloud in Contexts.sharedInstance.game.GetEntities(GameMatcher.Cloud))
            {
                // Only visible clouds count; a hidden cloud on the cell does not block it.
                if (cloud.cloud.isVisible && cloud.cloud.row == row && cloud.cloud.col == column)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsCellDeadAndAdjentToHealedLand(Cell cell)
        {
            if (cell == null || !cell.IsDead())
            {
                return false;
            }

            // Only the four edge neighbours are checked, not the diagonals; a null neighbour is
            // skipped.
            Cell[] neighbours =
            {
                gridController.GetCell(cell.row - 1, cell.column),
                gridController.GetCell(cell.row + 1, cell.column),
                gridController.GetCell(cell.row, cell.column - 1),
                gridController.GetCell(cell.row, cell.column + 1)
            };
            foreach (Cell neighbour in neighbours)
            {
                // A neighbour counts as healed land only when it is neither void nor dead.
                if (neighbour != null && !neighbour.IsVoidCell() && !neighbour.IsDead())
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Puts the entity on the cell at (row, column): the cell it left is freed, the new one
        /// takes it as occupant (and its footprint cells as footprint object), and its view goes
        /// to the cell's centre, at once or by a tween that ends with onComplete.
        /// </summary>
        public void SetEntityPosition(GameEntity entity, int row, int column, Action onComplete = null, bool tween = false, Easing.Functions easeType = Easing.Functions.Linear)
        {
            Cell cell = gridController.GetCell(row, column);
            if (entity == null || cell == null)
            {
                // A null entity or a cell that is not found changes nothing, and onComplete is not
                // called.
                return;
            }

            // Removal runs while the Grid component still holds the old cell, before it is changed
            // below.
            gridController.RemoveFromGrid(entity);
            if (entity.hasGrid)
            {
                entity.grid.cell = cell;
            }
            else
            {
                // An entity without a Grid component gains one here, so a free-standing object
                // becomes a grid object.
                entity.AddGrid(cell);
            }

            gridController.PlaceOnGrid(entity);

            Vector3 target = GetWorldPosOfCell(cell);
            // The tween needs both a Tween and a View; otherwise the view (if any) jumps at once
            // and onComplete runs straight away, so the caller gets the callback in either case.
            if (tween && entity.hasTween && entity.hasView)
            {
                entity.MoveToPosition(target, MOVE_TO_CELL_TIME, easeType, onComplete);
            }
            else
            {
                if (entity.hasView)
                {
                    entity.SetPosition(target);
                }

                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }
}
