/*
 * Copies the Color data onto the sprite renderer of each entity's view when the entity has both
 * Color and View.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class SetColorSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Color).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

            SpriteRenderer spriteRenderer;
			foreach (var e in entities) {

				spriteRenderer = e.view.controller.GetSpriteRenderer();
                // Views without a sprite renderer are skipped rather than failing.
                if (spriteRenderer != null)
                {
                    spriteRenderer.color = e.color.data;
                }
			}
		}
	}
}
