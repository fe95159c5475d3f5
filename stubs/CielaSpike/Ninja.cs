// Stand-in for Thread Ninja (CielaSpike): the two markers a routine started with
// StartCoroutineAsync yields to change threads.
namespace CielaSpike
{
	public static class Ninja
	{
		/// <summary>Yielded on a worker: the routine goes on inside the frame loop.</summary>
		public static readonly object JumpToUnity = new object();

		/// <summary>Yielded in the frame loop: the routine goes on on a worker thread.</summary>
		public static readonly object JumpBack = new object();
	}
}
