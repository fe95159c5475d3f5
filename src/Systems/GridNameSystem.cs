/*
 * Names the view of each grid entity that has View, Grid and Prefab after the prefab plus its cell
 * index, unless the entity has a Name component.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class GridNameSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Grid, CoreMatcher.Prefab).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

			int row, col;
			foreach (var e in entities) {
                if(!e.hasName)
                {
                    row = e.grid.row;
                    col = e.grid.col;
                    // For example, a prefab named "Cell" at row 2, column 5 gives "Cell-(2, 5)".
                    e.view.controller.name = e.prefab.gameObject.name + "-("
                    + row
                    + ", " + col + ")";
                }
			}
		}
	}
}
