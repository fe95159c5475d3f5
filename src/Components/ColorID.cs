/*
 * Entitas component holding a single integer in its data field.
 */
using Entitas;

namespace Components{
	[CoreAttribute]
	public class ColorID : IComponent {
		public int data;
	}
}
