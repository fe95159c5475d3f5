/*
 * Selects whether a group event fires on entity add, removal, or both.
 */
namespace Entitas
{
    public enum GroupEventType : byte
    {
        OnEntityAdded,
        OnEntityRemoved,
        OnEntityAddedOrRemoved
    }
}
