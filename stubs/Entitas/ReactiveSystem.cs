// Stand-in for the Entitas ECS runtime (Entitas): runs a reactive system on the entities its
// trigger collected since the last Execute.
using System.Collections.Generic;

namespace Entitas {

	public class ReactiveSystem : IExecuteSystem {

		readonly IReactiveSystem _subsystem;
		readonly TriggerOnEvent _trigger;
		readonly EntityCollector _collector;
		readonly List<Entity> _buffer = new List<Entity>();

		public ReactiveSystem(Pool pool, IReactiveSystem subSystem) {
			_subsystem = subSystem;
			_trigger = subSystem.trigger;
			_collector = new EntityCollector(pool.GetGroup(_trigger.trigger), _trigger.eventType);
		}

		public IReactiveExecuteSystem subsystem { get { return _subsystem; } }

		/// <summary>
		/// Hands over the collected entities that still match an OnEntityAdded trigger. The
		/// collector is cleared first, so what the subsystem sets off now is kept for the next run.
		/// </summary>
		public void Execute() {
			foreach (var entity in _collector.collectedEntities) {
				if (_trigger.eventType != GroupEventType.OnEntityAdded || _trigger.trigger.Matches(entity)) {
					_buffer.Add(entity);
				}
			}
			_collector.ClearCollectedEntities();
			if (_buffer.Count != 0) {
				try {
					_subsystem.Execute(_buffer);
				} finally {
					_buffer.Clear();
				}
			}
		}
	}
}
