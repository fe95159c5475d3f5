/*
 * Rotates the view of each entity that has both Flip and View by 180 degrees about the z axis.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class FlipChessSystem : IReactiveSystem, ISetPool, IReactiveExecuteSystem {

		Pool _pool;

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.Flip, CoreMatcher.View).OnEntityAdded(); } }


		public void SetPool (Pool pool) {
			_pool = pool;
		}

		public void Execute (List<Entity> entities) {

            Vector3 flip = new Vector3(0.0f, 0.0f, 180.0f);
			foreach (var entity in entities) {
                // Rotate is relative, so each trigger adds 180 degrees, and a second trigger
                // restores the original orientation.
                entity.view.controller.GetTransform().Rotate(flip);
			}
		}
	}
}
