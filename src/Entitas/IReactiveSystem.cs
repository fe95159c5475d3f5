/*
 * Reactive execute system described by a single TriggerOnEvent.
 */
namespace Entitas {

    public interface IReactiveSystem : IReactiveExecuteSystem, ISystem {

        TriggerOnEvent trigger { get; }
    }
}
