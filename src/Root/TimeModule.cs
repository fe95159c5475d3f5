using UnityEngine;

namespace Root
{
	/// <summary>
	/// Splits a second count into hours, minutes and seconds and formats them as two-digit text.
	/// </summary>
	public class TimeModule : ITimeService
	{
		private long totalSeconds = 0;

		private int hours = 0;
		private int minutes = 0;
		private int seconds = 0;

		private string format = "00";
		private string split = ":";
		private string split2 = " : ";

		public void SetTotalSeconds(int seconds)
		{
			// For example, 3725 gives seconds 5, minutes 125 / 60 = 2 and hours 1. Hours do not
			// wrap at 24, so 90000 gives 25.
			totalSeconds = seconds;
			
			this.seconds = seconds % 60;
			minutes = (seconds % 3600) / 60;
			hours = seconds / 3600;
		}

		public int GetSeconds()
		{
			return seconds;
		}

		public int GetMinutes()
		{
			return minutes;
		}

		public int GetHours()
		{
			return hours;
		}

		/// <summary>
		/// The 3725 example gives "01:02:05", or "01 : 02 : 05" with withSpace.
		/// </summary>
		public string GetTimeString(bool withSpace = false)
		{
			if (withSpace)
			{
				return hours.ToString(format) + split2 + minutes.ToString(format) + split2 + seconds.ToString(format);
			}
			return hours.ToString(format) + split + minutes.ToString(format) + split + seconds.ToString(format);
		}
	}
}
