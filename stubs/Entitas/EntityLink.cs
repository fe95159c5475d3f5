// Stand-in for the Entitas ECS runtime (Entitas.Unity): ties a GameObject to the entity it shows.
using UnityEngine;

namespace Entitas {

	public class EntityLink : MonoBehaviour {

		public Entity entity;
		public Pool pool;
	}

	public static class GameObjectExtension {

		/// <summary>
		/// A pooled object spawned again is linked anew to its next entity.
		/// </summary>
		public static EntityLink Link(this GameObject gameObject, Entity entity, Pool pool) {
			var link = gameObject.GetComponent<EntityLink>();
			if (link == null) {
				link = gameObject.AddComponent<EntityLink>();
			}
			link.entity = entity;
			link.pool = pool;
			return link;
		}
	}
}
