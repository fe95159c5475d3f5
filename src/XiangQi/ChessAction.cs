/*
 * Records one move from (row1, col1) to (row2, col2) and, once set after construction, the
 * captured piece and its owner.
 */
namespace XiangQi
{
    public class ChessAction
    {
        public bool isWhiteMove;
        public int row1;
        public int col1;
        public int row2;
        public int col2;
        public bool isPieceDie;
        public ChessType pieceDie;
        public ChessPlayer pieceDieOwner;

        /// <summary>
        /// Starts with isPieceDie false; pieceDie and pieceDieOwner keep their default values until
        /// a caller sets them.
        /// </summary>
        public ChessAction(bool isWhiteMove, int row1, int col1, int row2, int col2)
        {
            this.isWhiteMove = isWhiteMove;
            this.row1 = row1;
            this.col1 = col1;
            this.row2 = row2;
            this.col2 = col2;
            isPieceDie = false;
        }
    }
}
