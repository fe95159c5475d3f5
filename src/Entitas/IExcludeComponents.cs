namespace Entitas
{
    /// Specify which components will exclude IReactiveSystems
    /// from getting Execuden, even though the group changed and even
    /// if the entity matches the trigger.
    public interface IExcludeComponents
    {
        /// <summary>
        /// Entities with these components are skipped even when the trigger matches them.
        /// </summary>
        IMatcher excludeComponents { get; }
    }
}
