/*
 * Entitas component wrapping a UnityEngine.Color, fully qualified because this class is also named
 * Color.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Color : IComponent {
		public UnityEngine.Color data;
	}
}
