/*
 * Entitas component holding a Unity Transform, which each piece takes from its board cell.
 */
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Parent : IComponent {
		public Transform data;
	}
}
