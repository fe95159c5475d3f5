/*
 * Entitas flag component with no fields, so having it is the only information it carries.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Destroy : IComponent {
	}
}
