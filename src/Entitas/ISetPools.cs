namespace Entitas {

    /// The interface ISetPools is only required for systems
    /// that have a dependency to more than one pool.
    public interface ISetPools {

        /// <summary>
        /// Receives all pools at once; use ISetPool when one pool is enough.
        /// </summary>
        void SetPools(Pools pools);
    }
}
