// Stand-in for the Entitas ECS runtime (Entitas): a group holds the entities of a pool that match
// its matcher and tells of entities coming and going.
using System.Collections.Generic;

namespace Entitas {

	public delegate void GroupChanged(Group group, Entity entity);

	public class Group {

		public event GroupChanged OnEntityAdded;
		public event GroupChanged OnEntityRemoved;

		readonly IMatcher _matcher;
		readonly HashSet<Entity> _entities = new HashSet<Entity>();

		public Group(IMatcher matcher) {
			_matcher = matcher;
		}

		internal void HandleEntitySilently(Entity entity) {
			if (_matcher.Matches(entity)) {
				_entities.Add(entity);
			}
		}

		/// <summary>
		/// After a component came or went: the entity joins or leaves as the matcher now says.
		/// </summary>
		public void HandleEntity(Entity entity) {
			if (_matcher.Matches(entity)) {
				if (_entities.Add(entity)) {
					if (OnEntityAdded != null) {
						OnEntityAdded(this, entity);
					}
				}
			} else if (_entities.Remove(entity)) {
				if (OnEntityRemoved != null) {
					OnEntityRemoved(this, entity);
				}
			}
		}

		/// <summary>
		/// After one of its components was replaced: a member counts as removed and added again.
		/// </summary>
		public void UpdateEntity(Entity entity) {
			if (_entities.Contains(entity)) {
				if (OnEntityRemoved != null) {
					OnEntityRemoved(this, entity);
				}
				if (OnEntityAdded != null) {
					OnEntityAdded(this, entity);
				}
			}
		}
	}
}
