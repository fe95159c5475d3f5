/*
 * Entitas component holding the GameObject that CreatePiece gives each new piece as its prefab.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class PrefabChild : IComponent {
		public GameObject gameObject;
	}
}
