/*
 * Sets each view's local scale from the x and y of its Scale component.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class SetScaleSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Scale).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

            var scale = new Vector3();
			foreach (var e in entities) {
                scale.x = e.scale.x;
                scale.y = e.scale.y;
                // z is fixed at 1 because only x and y are carried by the component.
                scale.z = 1.0f;

                e.view.controller.localScale = scale;
			}
		}
	}
}
