/*
 * Entitas flag component with no fields, so having it is the only information it carries.
 */
using Entitas;

namespace Components{
	[CoreAttribute]
	public class Flip : IComponent {
	}
}
