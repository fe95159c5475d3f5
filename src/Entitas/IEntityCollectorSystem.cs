/*
 * Reactive execute system that also exposes an EntityCollector property.
 */
namespace Entitas
{
    public interface IEntityCollectorSystem : IReactiveExecuteSystem, ISystem
    {
        EntityCollector entityCollector { get; }
    }
}
