/*
 * Removes entities flagged Destroy. It returns each entity's view to the object pool, flags every
 * child for destruction, then destroys the entity in the pool.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class DestroySystem : IReactiveSystem, ISetPool, IReactiveExecuteSystem {

		Pool _pool;

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.Destroy).OnEntityAdded(); } }

		public void SetPool (Pool pool) {
			_pool = pool;
		}

		public void Execute (List<Entity> entities) {

			foreach (var e in entities) {

                // Prefab-spawned views get their name and scale restored from the prefab before
                // Recycle, so a later Spawn starts from the prefab's state. Other views are
                // despawned instead.
                if (e.hasView && e.hasPrefab)
                {
                    e.view.controller.name = e.prefab.gameObject.name;
                    e.view.controller.localScale = e.prefab.gameObject.transform.localScale;
                    e.view.controller.Recycle();
                }
                else if (e.hasView)
                {
                    e.view.controller.Despawn();
                }

                if (e.hasChilds)
                {
                    var childs = e.childs.data;
                    for(int i = 0; i < childs.Count; i++)
                    {
                        // Flagging a child makes it match this system's trigger, so each child is
                        // destroyed by its own pass rather than here.
                        childs[i].isDestroy = true;
                    }

                    e.RemoveChilds();
                }


                _pool.DestroyEntity(e);
			}
		}
	}
}
