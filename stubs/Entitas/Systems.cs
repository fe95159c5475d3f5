// Stand-in for the Entitas ECS runtime (Entitas): an ordered list of systems run together.
using System.Collections.Generic;

namespace Entitas {

	public class Systems : IInitializeSystem, IExecuteSystem {

		readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
		readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();

		/// <summary>
		/// A wrapped reactive system is initialized through the system it wraps.
		/// </summary>
		public Systems Add(ISystem system) {
			var reactiveSystem = system as ReactiveSystem;
			var initializeSystem = reactiveSystem != null
				? reactiveSystem.subsystem as IInitializeSystem
				: system as IInitializeSystem;
			if (initializeSystem != null) {
				_initializeSystems.Add(initializeSystem);
			}
			var executeSystem = system as IExecuteSystem;
			if (executeSystem != null) {
				_executeSystems.Add(executeSystem);
			}
			return this;
		}

		public void Initialize() {
			for (int i = 0; i < _initializeSystems.Count; i++) {
				_initializeSystems[i].Initialize();
			}
		}

		public void Execute() {
			for (int i = 0; i < _executeSystems.Count; i++) {
				_executeSystems[i].Execute();
			}
		}
	}
}
