namespace Newtonsoft.Json.Serialization
{
	/// <summary>
	/// Represents a method that constructs an object.
	/// </summary>
	/// <param name="args">The args.</param>
	/// <typeparam name="T"></typeparam>
	public delegate object ObjectConstructor<T>(params object[] args);
}
