/*
 * Moves each view to the x and y of its LocalPosition component, relative to its parent.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class SetLocalPositionSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.LocalPosition).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

			foreach (var e in entities) {
                // Starting from the current local position keeps its z; only x and y are
                // overwritten.
                Vector3 location = e.view.controller.localPosition;
                location.x = e.localPosition.x;
                location.y = e.localPosition.y;

                e.view.controller.localPosition = location;
			}
		}
	}
}
