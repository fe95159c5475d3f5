namespace Entitas
{
    /// <summary>
    /// An AnyOf matcher can still be narrowed with NoneOf, given as indices or matchers.
    /// </summary>
    public interface IAnyOfMatcher : ICompoundMatcher {
        /// Creates a new Matcher using the current Matcher and adds
        /// the specfied indices to NoneOf(indices).
        INoneOfMatcher NoneOf(params int[] indices);

        /// Creates a new Matcher using the current Matcher and adds
        /// the specfied matchers to NoneOf(matchers).
        INoneOfMatcher NoneOf(params IMatcher[] matchers);
    }
}
