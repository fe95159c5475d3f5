/// <summary>
/// Generated: marks a component as belonging to the core pool.
/// </summary>
public class CoreAttribute : System.Attribute {
}
