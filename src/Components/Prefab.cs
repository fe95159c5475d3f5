/*
 * Entitas component holding a GameObject, which CreatePiece fills from the board's PrefabChild.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Prefab : IComponent {
		public GameObject gameObject;
	}
}
