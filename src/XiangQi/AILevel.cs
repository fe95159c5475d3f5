using System;

namespace XiangQi
{
    /// <summary>
    /// How hard the computer plays: it searches limitDepth plies deep, for at most baseTime
    /// milliseconds.
    /// </summary>
    [Serializable]
    public class AILevel
    {
        public int limitDepth;
        public int baseTime;
    }
}
