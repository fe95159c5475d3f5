/*
 * Named intervals given as counts; Never is int.MaxValue, the largest int.
 */
namespace Entitas.Unity.VisualDebugging
{
	public enum AvgResetInterval
	{
		Always = 1,
		VeryFast = 30,
		Fast = 60,
		Normal = 120,
		Slow = 300,
		Never = 2147483647
	}
}
