/*
 * Entitas component holding a single string in its data field.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Fen : IComponent {
		public string data;
	}
}
