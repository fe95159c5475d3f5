/*
 * Entitas component holding an x and y pair of floats.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Position : IComponent {
		public float x;
		public float y;
	}
}
