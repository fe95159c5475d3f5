/*
 * Entitas component holding a list of entities in its data field.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Components{
	[CoreAttribute]
	public class Childs : IComponent {
		public List<Entity> data;
	}
}
