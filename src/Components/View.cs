using Entitas;

namespace Components{
	/// <summary>
	/// The shown object of an entity, added by ClonePrefabSystem and read by every Set*System.
	/// </summary>
	[CoreAttribute]
	public class View : IComponent {
		public IViewController controller;
	}
}
