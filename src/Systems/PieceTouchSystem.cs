/*
 * Gives the PieceTouch behaviour on each Piece entity's view a reference back to that entity.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class PieceTouchSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Piece).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {
			foreach (var e in entities) {
                // The view's GameObject is expected to carry a PieceTouch; the result is used
                // without a null check.
                var pieceTouch = e.view.controller.GetGameObject().GetComponent<PieceTouch>();
                pieceTouch.entity = e;
			}
		}
	}
}
