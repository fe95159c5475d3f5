/*
 * Entitas component holding a row-by-column entity array where PieceFactory records placed pieces,
 * with null for empty squares.
 */
using Entitas;

namespace Components{
	[CoreAttribute]
	public class PiecesEntities : IComponent {
		public Entity[,] board;
	}
}
