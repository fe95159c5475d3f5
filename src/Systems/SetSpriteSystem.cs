/*
 * Assigns the Sprite component's sprite to the view's renderer and resizes any BoxCollider2D on
 * the view to match the new sprite.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class SetSpriteSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Sprite).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

            SpriteRenderer spriteRenderer;
			foreach (var e in entities) {

				spriteRenderer = e.view.controller.GetSpriteRenderer();
                // Views without a sprite renderer are skipped, and so is the collider update.
                if (spriteRenderer != null)
                {
                    spriteRenderer.sprite = e.sprite.data;

                    BoxCollider2D boxCollider = e.view.controller.GetGameObject().GetComponent<BoxCollider2D>();
                    if (boxCollider != null)
                    {
                        // The collider's size is local, as the sprite's own bounds are; the
                        // transform's scale applies to both.
                        boxCollider.size = spriteRenderer.sprite.bounds.size;
                    }
                }
			}
		}
	}
}
