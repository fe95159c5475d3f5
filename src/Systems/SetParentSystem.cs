/*
 * Reparents each entity's view under the Transform held in its Parent component.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class SetParentSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Parent).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

            Components.Parent parent;
            Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
            foreach (var e in entities) {
                parent = e.parent;
                // SetParent with one argument keeps the world position, so the local position
                // changes to match the new parent.
                e.view.controller.GetTransform().SetParent(parent.data);
                // Resetting the local scale to 1 makes the view take on the parent's scale.
                e.view.controller.localScale = localScale;
			}
		}
	}
}
