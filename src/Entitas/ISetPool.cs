namespace Entitas
{
    /// Implementing this interface allows entitas to inject the pool.
    /// This is useful for systems that only work on a specific Pool.
    public interface ISetPool
    {
        /// <summary>
        /// Receives the one Pool this system works on; see ISetPools for several.
        /// </summary>
        void SetPool(Pool pool);
    }
}
