using System;
using UnityEngine;

namespace BrataRen.Framework.IsoMath
{
    /// <summary>
    /// The isometric projection of the grid: cart coordinates (row, column) map to world
    /// positions, a tile being tileWidth wide and tileHeight high on screen, with cart (0, 0) (the
    /// grid's top corner) at origin. Rows run down-left and columns down-right. The inverse goes
    /// from a world position (or a screen position, through the main camera) back to the cell.
    /// </summary>
    public class IsoTransform
    {
        public float tileWidth = 0.64f;
        public float tileHeight = 0.32f;
        public Vector2 origin = Vector2.zero;

        public Vector2 CartToIso(float row, float column)
        {
            return new Vector2(origin.x + ((column - row) * tileWidth * 0.5f), origin.y - ((column + row) * tileHeight * 0.5f));
        }

        /// <summary>
        /// World position of the centre of the cell at (row, col).
        /// </summary>
        public Vector2 CartToIsoCenter(int row, int col)
        {
            return CartToIso(row + 0.5f, col + 0.5f);
        }

        /// <summary>
        /// The cell (x = row, y = column) whose tile holds the world position; coordinates are
        /// whole numbers, negative outside the grid's top edges.
        /// </summary>
        public Vector2 IsoToCart(Vector2 iso)
        {
            float columnMinusRow = (iso.x - origin.x) / (tileWidth * 0.5f);
            float columnPlusRow = (origin.y - iso.y) / (tileHeight * 0.5f);
            return new Vector2((float)Math.Floor((columnPlusRow - columnMinusRow) * 0.5f), (float)Math.Floor((columnMinusRow + columnPlusRow) * 0.5f));
        }

        public Vector2 ScreenToCart(Vector2 touchPos)
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(touchPos);
            return IsoToCart(world);
        }
    }
}
