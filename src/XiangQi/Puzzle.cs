namespace XiangQi
{
    /// <summary>
    /// One puzzle of Resources "puzzle.dat": its id (1 upward, in file order), its position as a
    /// FEN with red to move, and whether the player has solved it.
    /// </summary>
    public class Puzzle
    {
        public int id;
        public string fen;
        public bool isSolve;
    }
}
