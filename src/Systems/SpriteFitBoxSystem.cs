/*
 * Scales each view so its sprite covers the entity's Box size in world units. The scale is derived
 * from the sprite's own bounds and the transform's current lossy scale.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {

	public class SpriteFitBoxSystem : IReactiveSystem, IReactiveExecuteSystem {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Box).OnEntityAdded(); } }

		public void Execute (List<Entity> entities) {

            Vector3 boxScale = new Vector3(1.0f, 1.0f, 1.0f);
			foreach (var e in entities) {
                // Unlike the color and sprite systems, this assumes a sprite renderer that already
                // has a sprite, and makes no null check.
                SpriteRenderer spriteRenderer = e.view.controller.GetSpriteRenderer();
                Transform trans = e.view.controller.GetTransform();

                Components.Box box = e.box;

                // For example, a box width of 0.8, a sprite 1.6 wide and a lossy scale of 1 give a
                // local x scale of 0.5. Because lossyScale includes the current local scale, the
                // result depends on whatever scale the view has when this runs.
                float scalex = box.width / (spriteRenderer.sprite.bounds.size.x * trans.lossyScale.x);
                float scaley = box.height / (spriteRenderer.sprite.bounds.size.y * trans.lossyScale.y);

                boxScale.x = scalex;
                boxScale.y = scaley;
                boxScale.z = 1.0f;

                trans.localScale = boxScale;
			}

		}
	}
}
