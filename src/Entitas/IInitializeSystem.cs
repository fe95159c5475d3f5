namespace Entitas
{
    /// Initialize system, which gets called once to set the system up.
    public interface IInitializeSystem : ISystem
    {
        /// <summary>
        /// Called once, so setup placed here does not rerun on later frames.
        /// </summary>
        void Initialize();
    }
}
