namespace Newtonsoft.Json
{
    /// <summary>
    /// None is value 0, so unset formatting writes compact JSON without indentation.
    /// </summary>
    public enum Formatting
    {
        /// <summary>
        /// No special formatting is applied. This is the default.
        /// </summary>
        None,

        /// <summary>
        /// Causes child objects to be indented according to the <see cref="JsonWriter.Indentation"/> and <see cref="JsonWriter.IndentChar"/> settings.
        /// </summary>
        Indented
    }
}
