/*
 * Entitas component holding a string, which CreatePiece sets to owner then type, e.g. "Red King".
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Name : IComponent {
		public string data;
	}
}
