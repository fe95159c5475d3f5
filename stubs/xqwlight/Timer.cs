// Stand-in for the xqwlight engine's clock: the host's frame loop feeds it the real time
// (GameManager.Update passes Time.realtimeSinceStartup); the search reads it to keep to its time.
using System.Diagnostics;

namespace xqwlight
{
	public static class Timer
	{
		static volatile float now;
		static volatile bool fed;
		static readonly Stopwatch watch = Stopwatch.StartNew();

		public static void UpdateTimeNow(float seconds)
		{
			now = seconds;
			fed = true;
		}

		/// <summary>Seconds as last fed; before anything feeds it, the process' own clock.</summary>
		public static float GetTimeNow()
		{
			return fed ? now : (float)watch.Elapsed.TotalSeconds;
		}
	}
}
