/*
 * Reacts when an entity has both view and name components added, and copies the name data onto the
 * view controller's name.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems
{
    public class SetNameSystem : IReactiveSystem, IReactiveExecuteSystem
    {

        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.View, CoreMatcher.Name).OnEntityAdded(); } }

        public SetNameSystem()
        {
        }

        public void Execute(List<Entity> entities)
        {
            foreach (var e in entities)
            {
                e.view.controller.name = e.name.data;
            }
        }

    }
}
