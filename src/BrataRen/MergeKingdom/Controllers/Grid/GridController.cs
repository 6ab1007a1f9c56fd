using System.Collections.Generic;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.Controllers.Grid
{
    /// <summary>
    /// The kingdom's grid of cells, rows by columns. A cell is void (not land, typeId below 0),
    /// dead (deadHP left to heal), locked (busy) or free land; its occupant is the entity standing
    /// on it, and footprintObjects are the entities whose footprint covers it.
    /// </summary>
    public class GridController
    {
        public int rows { get; private set; }
        public int columns { get; private set; }

        private Cell[,] cells = new Cell[0, 0];

        /// <summary>
        /// Builds rows by columns cells: the listed cells take their land (void, dead),
        /// the others are living land of type 0.
        /// </summary>
        public void Initialize(int rows, int columns, List<CellData> cellData)
        {
            this.rows = rows;
            this.columns = columns;
            cells = new Cell[rows, columns];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    cells[r, c] = new Cell { row = r, column = c, uniqueId = (r * columns) + c, Healed = true };
                }
            }

            if (cellData == null)
            {
                return;
            }

            foreach (CellData data in cellData)
            {
                Cell cell = GetCell(data.row, data.column);
                if (cell == null)
                {
                    continue;
                }

                cell.typeId = data.typeId;
                cell.deadLevel = data.deadLevel;
                cell.SetDeadHP(data.deadHP);
                cell.Healed = data.deadHP <= 0f;
            }
        }

        /// <summary>
        /// The cells that are not plain living land, as the save keeps them. A cell's lock is left
        /// out: only an item that is paid and flying to the top bar locks it, and the save leaves
        /// that item out too.
        /// </summary>
        public List<CellData> GetCellData()
        {
            List<CellData> cellData = new List<CellData>();
            foreach (Cell cell in cells)
            {
                if (cell.typeId != 0 || cell.IsDead())
                {
                    cellData.Add(new CellData { row = cell.row, column = cell.column, typeId = cell.typeId, deadHP = cell.IsDead() ? cell.deadHP : 0f, deadLevel = cell.deadLevel });
                }
            }

            return cellData;
        }

        public Cell GetCell(int row, int column)
        {
            if (row < 0 || column < 0 || row >= rows || column >= columns)
            {
                return null;
            }

            return cells[row, column];
        }

        public IEnumerable<Cell> GetAllCells()
        {
            foreach (Cell cell in cells)
            {
                yield return cell;
            }
        }

        /// <summary>
        /// Land cells where an object can be put now: not void, dead or locked, and unoccupied.
        /// </summary>
        public List<Cell> GetAllEmptyCells()
        {
            List<Cell> empty = new List<Cell>();
            foreach (Cell cell in cells)
            {
                if (IsFree(cell))
                {
                    empty.Add(cell);
                }
            }

            return empty;
        }

        public static bool IsFree(Cell cell)
        {
            return cell != null && !cell.IsVoidCell() && !cell.IsDead() && !cell.IsLocked && cell.IsEmpty();
        }

        /// <summary>
        /// True when no cell under the footprint of the cell's occupant is still dead (an occupant
        /// without a footprint stands on its own cell only).
        /// </summary>
        public bool AreAllCellsInFootprintHealed(Cell cell)
        {
            if (cell == null)
            {
                return false;
            }

            GameEntity occupant = cell.GetOccupant();
            if (occupant == null || !occupant.hasFootprint || occupant.footprint.data == null)
            {
                return !cell.IsDead();
            }

            foreach (Cell footprintCell in GetFootprintCells(occupant))
            {
                if (footprintCell.IsDead())
                {
                    return false;
                }
            }

            return !cell.IsDead();
        }

        /// <summary>
        /// Of the entities whose footprint covers the cell, the one of highest object level (the
        /// first such on a tie); null when none covers it.
        /// </summary>
        public GameEntity GetHighestPriorityFootprintEntity(Cell cell)
        {
            GameEntity best = null;
            if (cell == null)
            {
                return null;
            }

            foreach (GameEntity entity in cell.footprintObjects)
            {
                if (entity == null || !entity.hasGameObject)
                {
                    continue;
                }

                if (best == null || entity.gameObject.level > best.gameObject.level)
                {
                    best = entity;
                }
            }

            return best;
        }

        /// <summary>
        /// Makes the entity the occupant of its grid cell and a footprint object of the cells its
        /// footprint covers.
        /// </summary>
        public void PlaceOnGrid(GameEntity entity)
        {
            Cell cell = entity.cell;
            if (cell == null)
            {
                return;
            }

            cell.occupant = entity;
            foreach (Cell footprintCell in GetFootprintCells(entity))
            {
                if (!footprintCell.footprintObjects.Contains(entity))
                {
                    footprintCell.footprintObjects.Add(entity);
                }
            }
        }

        /// <summary>
        /// Frees every cell the entity occupies or covers with its footprint.
        /// </summary>
        public void RemoveFromGrid(GameEntity entity)
        {
            foreach (Cell cell in cells)
            {
                if (cell.occupant == entity)
                {
                    cell.occupant = null;
                }

                cell.footprintObjects.Remove(entity);
            }
        }

        /// <summary>
        /// The grid cells under the entity's footprint, laid out around the entity's cell.
        /// </summary>
        public List<Cell> GetFootprintCells(GameEntity entity)
        {
            List<Cell> footprintCells = new List<Cell>();
            if (entity == null || !entity.hasFootprint || entity.footprint.data == null || entity.cell == null)
            {
                return footprintCells;
            }

            FootprintDataVO data = entity.footprint.data;
            for (int r = 0; r < data.Rows; r++)
            {
                for (int c = 0; c < data.Cols; c++)
                {
                    if (data.IsEmpty(r, c))
                    {
                        continue;
                    }

                    Cell footprintCell = GetCell(MergeKingdomUtils.FootprintColToCartCoord(entity.row, c, data), MergeKingdomUtils.FootprintRowToCartCoord(entity.col, r, data));
                    if (footprintCell != null)
                    {
                        footprintCells.Add(footprintCell);
                    }
                }
            }

            return footprintCells;
        }
    }
}
