/*
 * Entitas component carrying a width and height, which pieces copy from their board cell.
 */
using Entitas;

namespace Components{
	[CoreAttribute]
	public class Box : IComponent {
		public float width;
		public float height;
	}
}
