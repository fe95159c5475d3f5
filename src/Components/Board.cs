/*
 * Entitas component holding a board's row and column counts, placement, size and Transform.
 */
using Entitas;
using UnityEngine; 

namespace Components{
	[CoreAttribute]
	public class Board : IComponent {
		public int rows;
		public int cols;
		public float x;
		public float y;
		public float width;
		public float height;
		public Transform tranform;
	}
}
