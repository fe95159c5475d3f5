using Entitas;

namespace Components{
	/// <summary>
	/// Spacing between neighbouring squares along x and y; CreateBoardSystem works it out when
	/// absent.
	/// </summary>
	[CoreAttribute]
	public class GridSize : IComponent {
		public float x;
		public float y;
	}
}
