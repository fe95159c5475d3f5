namespace Newtonsoft.Json.Utilities
{
    /// <summary>
    /// Represents a method that constructs an object.
    /// </summary>
    /// <returns>The constructed object.</returns>
    public delegate object D1();
}
