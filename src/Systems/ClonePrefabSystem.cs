/*
 * Reacts to entities that gain a Prefab component by spawning a copy of the prefab's GameObject
 * and making sure it carries a ViewController. It then links the copy to the entity and adds the
 * View component that the other systems trigger on.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class ClonePrefabSystem : IReactiveSystem, ISetPool, IReactiveExecuteSystem {

		Pool _pool;

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.Prefab).OnEntityAdded(); } }

		public void SetPool (Pool pool) {
			_pool = pool;
		}

		public void Execute (List<Entity> entities) {

			GameObject cloneObject;
            ViewController viewController;

			foreach (var e in entities) {
				// The copy comes from ObjectPoolExtensions and may be a reused object, so its
				// name, scale and position are reset from the prefab below.
				cloneObject = ObjectPoolExtensions.Spawn(e.prefab.gameObject);
                cloneObject.name = e.prefab.gameObject.name;
				cloneObject.SetActive(true);

                viewController = cloneObject.GetComponent<ViewController>();
                if (viewController == null)
                {
                    viewController = cloneObject.AddComponent<ViewController>();
                }
                viewController.localScale = e.prefab.gameObject.transform.localScale;
                viewController.transform.position = e.prefab.gameObject.transform.position;

                // A clone with neither Position nor LocalPosition is left inactive; one with
                // either stays active.
                if (!e.hasPosition && !e.hasLocalPosition)
                {
                    cloneObject.SetActive(false);
                }
				cloneObject.Link(e, _pool);

                // Adding View last is what fires the systems whose triggers require View.
                e.AddView(viewController);
            }
		}
	}
}
