/*
 * Declares a system with a single TearDown method taking no arguments.
 */
namespace Entitas
{
    public interface ITearDownSystem : ISystem
    {
        void TearDown();
    }
}
