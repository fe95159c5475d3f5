// Stand-in for the Entitas ECS runtime (Entitas): gathers, in order and once each, the entities a
// group reports for the chosen event until cleared.
using System.Collections.Generic;

namespace Entitas {

	public class EntityCollector {

		readonly List<Entity> _collectedEntities = new List<Entity>();
		readonly HashSet<Entity> _collected = new HashSet<Entity>();

		public EntityCollector(Group group, GroupEventType eventType) {
			if (eventType == GroupEventType.OnEntityAdded || eventType == GroupEventType.OnEntityAddedOrRemoved) {
				group.OnEntityAdded += AddEntity;
			}
			if (eventType == GroupEventType.OnEntityRemoved || eventType == GroupEventType.OnEntityAddedOrRemoved) {
				group.OnEntityRemoved += AddEntity;
			}
		}

		public List<Entity> collectedEntities { get { return _collectedEntities; } }

		public void ClearCollectedEntities() {
			_collectedEntities.Clear();
			_collected.Clear();
		}

		void AddEntity(Group group, Entity entity) {
			if (_collected.Add(entity)) {
				_collectedEntities.Add(entity);
			}
		}
	}
}
