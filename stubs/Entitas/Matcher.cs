// Stand-in for the Entitas ECS runtime (Entitas): AllOf matchers and the trigger a reactive system
// names.
using System.Collections.Generic;

namespace Entitas {

	/// <summary>
	/// Only AllOf exists in this stub; Entitas matchers also take AnyOf and NoneOf indices, which
	/// Matches, Equals and ToString here never consider.
	/// </summary>
	public class Matcher : IMatcher {

		readonly int[] _indices;

		/// <summary>
		/// Names by component index, used only to print the matcher.
		/// </summary>
		public string[] componentNames { get; set; }

		Matcher(int[] indices) {
			var sorted = new SortedSet<int>(indices);
			_indices = new int[sorted.Count];
			sorted.CopyTo(_indices);
		}

		public int[] indices { get { return _indices; } }

		public static IMatcher AllOf(params int[] indices) {
			return new Matcher(indices);
		}

		/// <summary>
		/// Merges the indices of every matcher given.
		/// </summary>
		public static IMatcher AllOf(params IMatcher[] matchers) {
			var indices = new List<int>();
			string[] names = null;
			foreach (var m in matchers) {
				indices.AddRange(m.indices);
				var matcher = m as Matcher;
				if (names == null && matcher != null) {
					names = matcher.componentNames;
				}
			}
			return new Matcher(indices.ToArray()) { componentNames = names };
		}

		public bool Matches(Entity entity) {
			return entity.HasComponents(_indices);
		}

		public override bool Equals(object obj) {
			var other = obj as Matcher;
			if (other == null || other._indices.Length != _indices.Length) {
				return false;
			}
			for (int i = 0; i < _indices.Length; i++) {
				if (other._indices[i] != _indices[i]) {
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode() {
			int hash = 17;
			foreach (var index in _indices) {
				hash = hash * 31 + index;
			}
			return hash;
		}

		public override string ToString() {
			var parts = new string[_indices.Length];
			for (int i = 0; i < _indices.Length; i++) {
				int index = _indices[i];
				parts[i] = componentNames != null && index < componentNames.Length ? componentNames[index] : index.ToString();
			}
			return "AllOf(" + string.Join(", ", parts) + ")";
		}
	}

	public struct TriggerOnEvent {

		public IMatcher trigger;
		public GroupEventType eventType;

		public TriggerOnEvent(IMatcher trigger, GroupEventType eventType) {
			this.trigger = trigger;
			this.eventType = eventType;
		}
	}

	public static class TriggerOnEventMatcherExtension {

		/// <summary>
		/// Only OnEntityAdded is given here, whereas Entitas also offers OnEntityRemoved and
		/// OnEntityAddedOrRemoved.
		/// </summary>
		public static TriggerOnEvent OnEntityAdded(this IMatcher matcher) {
			return new TriggerOnEvent(matcher, GroupEventType.OnEntityAdded);
		}
	}
}
