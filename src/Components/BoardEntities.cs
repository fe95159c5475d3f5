/*
 * Entitas component holding a row-by-column array of cell entities whose parent, local position
 * and box pieces copy.
 */
using Entitas;

namespace Components{
	[CoreAttribute]
	public class BoardEntities : IComponent {
		public Entity[,] board;
	}
}
