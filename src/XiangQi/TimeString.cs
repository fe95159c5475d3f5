using Root;

namespace XiangQi
{
    /// <summary>
    /// A clock text for a number of seconds, e.g. 65 reads "00:01:05"; TimeModule does the
    /// splitting and formatting.
    /// </summary>
    public class TimeString : TimeModule
    {
        public TimeString(int seconds)
        {
            SetTotalSeconds(seconds);
        }

        public void SetSeconds(int seconds)
        {
            SetTotalSeconds(seconds);
        }

        public string GetString()
        {
            return GetTimeString();
        }
    }
}
