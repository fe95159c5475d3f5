/*
 * Entitas component with x and y that each piece copies from its board cell when placed.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class LocalPosition : IComponent {
		public float x;
		public float y;
	}
}
