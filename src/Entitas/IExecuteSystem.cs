namespace Entitas {

    /// Executes every frame.
    public interface IExecuteSystem : ISystem {

        /// <summary>
        /// Called every frame, so any cost here is paid on each frame.
        /// </summary>
        void Execute();
    }
}
