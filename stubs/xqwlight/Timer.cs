// Stand-in for the xqwlight engine's clock: the host's frame loop feeds it the real time
// (GameManager.Update passes Time.realtimeSinceStartup); the search reads it to keep to its time.
namespace xqwlight
{
	public static class Timer
	{
		static volatile float now;

		public static void UpdateTimeNow(float seconds)
		{
			now = seconds;
		}

		/// <summary>Seconds as last fed.</summary>
		public static float GetTimeNow()
		{
			return now;
		}
	}
}
