/*
 * Entitas flag component with no fields, which CreatePiece sets through isPiece on each piece.
 */
using Entitas;

namespace Components{
	[CoreAttribute]
	public class Piece : IComponent {
	}
}
