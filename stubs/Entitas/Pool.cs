// Stand-in for the Entitas ECS runtime (Entitas): the pool makes and destroys entities, keeps one
// group per matcher up to date and prepares systems for it.
using System;
using System.Collections.Generic;

namespace Entitas {

	public partial class Pool {

		readonly int _totalComponents;
		readonly HashSet<Entity> _entities = new HashSet<Entity>();
		readonly Dictionary<IMatcher, Group> _groups = new Dictionary<IMatcher, Group>();
		readonly List<Group>[] _groupsForIndex;
		int _creationIndex;

		public Pool(int totalComponents) {
			_totalComponents = totalComponents;
			_groupsForIndex = new List<Group>[totalComponents];
		}

		public int count { get { return _entities.Count; } }

		public Entity CreateEntity() {
			var entity = new Entity(_totalComponents, _creationIndex++);
			entity.OnComponentAdded += UpdateGroupsComponentAddedOrRemoved;
			entity.OnComponentRemoved += UpdateGroupsComponentAddedOrRemoved;
			entity.OnComponentReplaced += UpdateGroupsComponentReplaced;
			_entities.Add(entity);
			return entity;
		}

		/// <summary>
		/// Removes every component (so every group lets the entity go), then retires it.
		/// </summary>
		public void DestroyEntity(Entity entity) {
			if (!_entities.Remove(entity)) {
				throw new InvalidOperationException(entity + " is not in this pool.");
			}
			entity.RemoveAllComponents();
			entity.Destroy();
		}

		public bool HasEntity(Entity entity) {
			return _entities.Contains(entity);
		}

		/// <summary>
		/// One group per matcher; a new group starts with every entity that already matches.
		/// </summary>
		public Group GetGroup(IMatcher matcher) {
			Group group;
			if (!_groups.TryGetValue(matcher, out group)) {
				group = new Group(matcher);
				foreach (var entity in _entities) {
					group.HandleEntitySilently(entity);
				}
				_groups.Add(matcher, group);
				foreach (var index in matcher.indices) {
					if (_groupsForIndex[index] == null) {
						_groupsForIndex[index] = new List<Group>();
					}
					_groupsForIndex[index].Add(group);
				}
			}
			return group;
		}

		/// <summary>
		/// Gives an ISetPool system this pool and wraps a reactive system so it runs on Execute.
		/// </summary>
		public ISystem CreateSystem(ISystem system) {
			var setPool = system as ISetPool;
			if (setPool != null) {
				setPool.SetPool(this);
			}
			var reactiveSystem = system as IReactiveSystem;
			if (reactiveSystem != null) {
				return new ReactiveSystem(this, reactiveSystem);
			}
			return system;
		}

		void UpdateGroupsComponentAddedOrRemoved(Entity entity, int index, IComponent component) {
			var groups = _groupsForIndex[index];
			if (groups != null) {
				for (int i = 0; i < groups.Count; i++) {
					groups[i].HandleEntity(entity);
				}
			}
		}

		void UpdateGroupsComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent) {
			var groups = _groupsForIndex[index];
			if (groups != null) {
				for (int i = 0; i < groups.Count; i++) {
					groups[i].UpdateEntity(entity);
				}
			}
		}
	}
}
