/*
 * Entitas component giving an entity's row and column, which PieceFactory uses to index board
 * arrays.
 */
using Entitas;

namespace Components{
	[CoreAttribute]
	public class Grid : IComponent {
		public int row;
		public int col;
	}
}
