/*
 * Reactive execute system configured by an array of triggers rather than one.
 */
namespace Entitas
{
    public interface IMultiReactiveSystem : IReactiveExecuteSystem, ISystem
    {
        TriggerOnEvent[] triggers { get; }
    }
}
