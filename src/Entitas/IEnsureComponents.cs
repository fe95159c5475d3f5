namespace Entitas
{
    /// Specify which components a system expects and
    /// Entitas will throw an exception if one of these
    /// components is not set when one of the callbacks get called.
    public interface IEnsureComponents
    {
        /// <summary>
        /// Every component in this matcher is required; any one missing throws on a callback.
        /// </summary>
        IMatcher ensureComponents { get; }
    }
}
