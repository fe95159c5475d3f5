/*
 * Gives the MoveTouch behaviour on each Moveable entity's view a reference back to that entity.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class MoveTouchSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Moveable).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {
			foreach (var e in entities) {
                // The view's GameObject is expected to carry a MoveTouch; the result is used
                // without a null check.
                var moveTouch = e.view.controller.GetGameObject().GetComponent<MoveTouch>();
                moveTouch.entity = e;
			}
		}
	}
}
