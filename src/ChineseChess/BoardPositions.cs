/*
 * Static helpers that turn a column into an x value and a row into a y value; both return 0 for
 * every index.
 */
using UnityEngine;

namespace ChineseChess
{
    class BoardPositions
    {
        public static float ColToX(int col)
        {
            return 0f;
        }

        public static float RowToY(int row)
        {
            return 0f;
        }
    }
}
