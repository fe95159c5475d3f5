using Entitas;

namespace Components{
	/// <summary>
	/// Marker with no fields; nothing in the game adds or reads it.
	/// </summary>
	[CoreAttribute]
	public class Tick : IComponent {
	}
}
