// Stand-in for the Entitas ECS runtime (Entitas): the base interfaces the files in src/Entitas build on.
namespace Entitas {

	/// <summary>
	/// Every component is a plain class marked with this interface; an entity keeps it by index.
	/// </summary>
	public interface IComponent {
	}

	/// <summary>
	/// Every system is marked with this interface; Systems sorts them by the other interfaces.
	/// </summary>
	public interface ISystem {
	}

	/// <summary>
	/// A matcher built from several parts (AllOf, AnyOf, NoneOf).
	/// </summary>
	public interface ICompoundMatcher : IMatcher {
	}

	/// <summary>
	/// A matcher narrowed by NoneOf.
	/// </summary>
	public interface INoneOfMatcher : ICompoundMatcher {
	}
}
