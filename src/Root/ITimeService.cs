namespace Root
{
	/// <summary>
	/// Splits a number of seconds into hours, minutes and seconds and writes it as a clock.
	/// </summary>
	public interface ITimeService
	{
		void SetTotalSeconds(int seconds);
		int GetSeconds();
		int GetMinutes();
		int GetHours();
		string GetTimeString(bool withSpace = false);
	}
}
