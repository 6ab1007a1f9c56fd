/*
 * The land shape an object covers, as rows of '1' (covered) and '0' (empty) characters, with the
 * row and column of the tile the object itself stands on.
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    public class FootprintDataVO
    {
        public List<string> tiles = new List<string>();
        public int anchorRow;
        public int anchorCol;

        public int Rows
        {
            get { return tiles != null ? tiles.Count : 0; }
        }

        public int Cols
        {
            get { return Rows > 0 ? tiles[0].Length : 0; }
        }

        /// <summary>
        /// True for a '0' tile and for any position outside the footprint.
        /// </summary>
        public bool IsEmpty(int row, int col)
        {
            if (row < 0 || row >= Rows || col < 0 || col >= tiles[row].Length)
            {
                return true;
            }

            return tiles[row][col] != '1';
        }
    }
}
