/*
 * Declares a system with a single Cleanup method taking no arguments.
 */
namespace Entitas
{
	public interface ICleanupSystem : ISystem
	{
		void Cleanup();
	}
}
