namespace Entitas {

	/// <summary>
	/// Generated: the game's pools; the only one is core.
	/// </summary>
	public partial class Pools {

		static Pools _sharedInstance;

		public static Pools sharedInstance {
			get {
				if (_sharedInstance == null) {
					_sharedInstance = new Pools();
				}
				return _sharedInstance;
			}
		}

		public Pool core;

		public void SetAllPools() {
			core = new Pool(CoreComponentIds.TotalComponents);
		}
	}
}
