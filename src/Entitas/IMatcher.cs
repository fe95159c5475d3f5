namespace Entitas {
    /// <summary>
    /// indices exposes the component indices; Matches tests one entity against this matcher.
    /// </summary>
    public interface IMatcher
    {
        int[] indices { get; }

        /// Evaluates, if an entity matches this matcher
        bool Matches(Entity entity);
    }
}
