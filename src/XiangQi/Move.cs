namespace XiangQi
{
    /// <summary>
    /// A move from src to dst; rows 0 to 9 run from black's back rank to red's, columns 0 to 8.
    /// </summary>
    public class Move
    {
        public struct Cell
        {
            public int row;
            public int col;

            public Cell(int row, int col)
            {
                this.row = row;
                this.col = col;
            }
        }

        public Cell src;
        public Cell dst;

        public Move(int row1, int col1, int row2, int col2)
        {
            src = new Cell(row1, col1);
            dst = new Cell(row2, col2);
        }
    }
}
