namespace XiangQi
{
    /// <summary>
    /// One side of a game. thinkTime is the seconds this side has used so far; aiLevel is only
    /// read when isComputer is set.
    /// </summary>
    public class Player
    {
        public bool isWhite;
        public bool isComputer;
        public bool isCanControl;
        public int thinkTime;
        public Player opponent;
        public AILevel aiLevel;
    }
}
