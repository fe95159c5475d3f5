/*
 * Declares an entity index that exposes Activate and Deactivate calls.
 */
namespace Entitas {

    public interface IEntityIndex {

        void Activate();
        void Deactivate();
    }
}
