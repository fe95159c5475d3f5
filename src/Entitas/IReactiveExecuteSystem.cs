/*
 * Declares a system whose Execute method receives a list of entities.
 */
using System.Collections.Generic;

namespace Entitas
{
	public interface IReactiveExecuteSystem : ISystem
	{
		void Execute(List<Entity> entities);
	}
}
