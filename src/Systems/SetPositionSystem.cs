/*
 * Moves each view to the world x and y of its Position component.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class SetPositionSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Position).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

			foreach (var e in entities) {
                // Reading the current position first keeps z unchanged; only x and y come from the
                // component.
                Vector3 location = e.view.controller.position;
                location.x = e.position.x;
                location.y = e.position.y;

                e.view.controller.position = location;
			}
		}
	}
}
