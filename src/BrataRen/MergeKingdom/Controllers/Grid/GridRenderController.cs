using System.Collections;
using System.Collections.Generic;
using BrataRen.Framework.IsoMath;
using BrataRen.Framework.Services;
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.MergeKingdom.Controllers.Grid
{
    /// <summary>
    /// Shows the grid's land. Healthy land is the plain ground; each dead cell shows as a
    /// "dead_land" tile (its text: the HP left to heal) until it is healed visually, when the tile
    /// goes. Healing a cell first takes the HP off (HealCell, when a healer sets off), then shows it
    /// (HealCellVisually, when the healer arrives): a cell with no HP left is healed.
    /// </summary>
    public class GridRenderController
    {
        public const float HP_BAR_TIME = 2f;
        public const float FOOTPRINT_REVEAL_STEP_TIME = 0.05f;

        private GridController gridController;
        private IsoTransform isoTransform;
        private GameObject gridRoot;
        private GameObject hpBar;
        private readonly Dictionary<Cell, GameObject> deadTiles = new Dictionary<Cell, GameObject>();

        public GridRenderController(GridController gridController)
        {
            this.gridController = gridController;
            isoTransform = ServiceLocator.Instance.GetService<IsoTransform>();
        }

        /// <summary>
        /// Builds the tiles of every dead land cell of the grid.
        /// </summary>
        public void RenderGrid()
        {
            foreach (GameObject tile in deadTiles.Values)
            {
                Object.Destroy(tile);
            }

            deadTiles.Clear();
            if (!gridRoot)
            {
                gridRoot = new GameObject("Grid");
            }

            foreach (Cell cell in gridController.GetAllCells())
            {
                RefreshCell(cell);
            }
        }

        public void HealCell(Cell cell, float amount)
        {
            if (cell == null || !cell.IsDead())
            {
                return;
            }

            cell.Heal(amount);
            cell.isHealing = true;
            cell.isDirty = true;
        }

        public void HealCellVisually(Cell cell, float amount)
        {
            if (cell == null)
            {
                return;
            }

            if (cell.deadHP <= 0f && !cell.IsVoidCell())
            {
                cell.Healed = true;
            }

            cell.isHealing = false;
            RefreshCell(cell);
        }

        /// <summary>
        /// Shows the tapped dead cell's HP left for a while (duration, or HP_BAR_TIME when 0).
        /// </summary>
        public void ShowHPBar(Cell cell, float duration)
        {
            if (hpBar)
            {
                Object.Destroy(hpBar);
            }

            if (cell == null || !cell.IsDead())
            {
                return;
            }

            GameObject bar = new GameObject("hp_bar");
            bar.transform.position = (Vector3)isoTransform.CartToIsoCenter(cell.row, cell.column) + new Vector3(0f, isoTransform.tileHeight * 0.5f, 0f);
            bar.AddComponent<Text>().text = "HP " + System.Math.Ceiling(cell.deadHP);
            hpBar = bar;
            MergeKingdomUtils.DelayedCall(duration > 0f ? duration : HP_BAR_TIME, () => Object.Destroy(bar), false);
        }

        /// <summary>
        /// Shows the land under the entity's footprint as it now is, cell after cell when
        /// animated; with revealAll the whole footprint is healed first.
        /// </summary>
        public IEnumerator DoRevealFootprintAnimation(GameEntity entity, bool revealAll, bool animate)
        {
            foreach (Cell cell in gridController.GetFootprintCells(entity))
            {
                if (revealAll && cell.IsDead() && !cell.IsVoidCell())
                {
                    HealCell(cell, float.MaxValue);
                }

                HealCellVisually(cell, 0f);
                if (animate)
                {
                    yield return new WaitForSeconds(FOOTPRINT_REVEAL_STEP_TIME);
                }
            }
        }

        private void RefreshCell(Cell cell)
        {
            GameObject tile;
            deadTiles.TryGetValue(cell, out tile);
            if (!cell.IsDead() || cell.IsVoidCell())
            {
                if (tile)
                {
                    Object.Destroy(tile);
                }

                deadTiles.Remove(cell);
                cell.isDirty = false;
                return;
            }

            if (!tile)
            {
                tile = new GameObject("dead_land");
                if (gridRoot)
                {
                    tile.transform.SetParent(gridRoot.transform);
                }

                tile.transform.position = isoTransform.CartToIsoCenter(cell.row, cell.column);
                tile.AddComponent<Text>();
                deadTiles[cell] = tile;
            }

            tile.GetComponent<Text>().text = "HP " + System.Math.Ceiling(cell.deadHP);
            cell.isDirty = false;
        }
    }
}
