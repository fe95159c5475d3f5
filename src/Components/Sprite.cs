/*
 * Entitas component wrapping a UnityEngine.Sprite, fully qualified because this class is also
 * named Sprite.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Sprite : IComponent {
		public UnityEngine.Sprite data;
	}
}
