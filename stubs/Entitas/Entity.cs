// Stand-in for the Entitas ECS runtime (Entitas): an entity holds its components by index and
// tells its pool of each change. The generated per-component members live in src/Generated.
using System;

namespace Entitas {

	public delegate void EntityChanged(Entity entity, int index, IComponent component);
	public delegate void ComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent);

	public partial class Entity {

		public event EntityChanged OnComponentAdded;
		public event EntityChanged OnComponentRemoved;
		public event ComponentReplaced OnComponentReplaced;

		readonly IComponent[] _components;
		bool _isEnabled = true;

		public int creationIndex { get; private set; }

		public Entity(int totalComponents, int creationIndex) {
			_components = new IComponent[totalComponents];
			this.creationIndex = creationIndex;
		}

		public Entity AddComponent(int index, IComponent component) {
			EnsureEnabled();
			if (HasComponent(index)) {
				throw new InvalidOperationException("Entity " + creationIndex + " already has component " + index + "; use Replace.");
			}
			_components[index] = component;
			if (OnComponentAdded != null) {
				OnComponentAdded(this, index, component);
			}
			return this;
		}

		public Entity RemoveComponent(int index) {
			EnsureEnabled();
			if (!HasComponent(index)) {
				throw new InvalidOperationException("Entity " + creationIndex + " has no component " + index + " to remove.");
			}
			var previous = _components[index];
			_components[index] = null;
			if (OnComponentRemoved != null) {
				OnComponentRemoved(this, index, previous);
			}
			return this;
		}

		/// <summary>
		/// Adds the component when absent; otherwise swaps it and raises OnComponentReplaced, which
		/// groups holding the entity pass on as the entity being added again.
		/// </summary>
		public Entity ReplaceComponent(int index, IComponent component) {
			EnsureEnabled();
			var previous = _components[index];
			if (previous == null) {
				if (component != null) {
					AddComponent(index, component);
				}
			} else if (component == null) {
				RemoveComponent(index);
			} else {
				_components[index] = component;
				if (OnComponentReplaced != null) {
					OnComponentReplaced(this, index, previous, component);
				}
			}
			return this;
		}

		public IComponent GetComponent(int index) {
			if (!HasComponent(index)) {
				throw new InvalidOperationException("Entity " + creationIndex + " has no component " + index + ".");
			}
			return _components[index];
		}

		public bool HasComponent(int index) {
			return _components[index] != null;
		}

		public bool HasComponents(int[] indices) {
			for (int i = 0; i < indices.Length; i++) {
				if (_components[indices[i]] == null) {
					return false;
				}
			}
			return true;
		}

		public void RemoveAllComponents() {
			for (int i = 0; i < _components.Length; i++) {
				if (_components[i] != null) {
					RemoveComponent(i);
				}
			}
		}

		/// <summary>
		/// Called by Pool.DestroyEntity once the components are gone; later changes throw.
		/// </summary>
		internal void Destroy() {
			_isEnabled = false;
			OnComponentAdded = null;
			OnComponentRemoved = null;
			OnComponentReplaced = null;
		}

		void EnsureEnabled() {
			if (!_isEnabled) {
				throw new InvalidOperationException("Entity " + creationIndex + " was destroyed and cannot be changed.");
			}
		}

		public override string ToString() {
			return "Entity_" + creationIndex;
		}
	}
}
