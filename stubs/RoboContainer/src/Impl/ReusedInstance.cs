// Part of the RoboContainer stand-in: an instance kept in a reuse slot, with the plugins its creation asked for.
using System;
using System.Collections.Generic;

namespace RoboContainer.Impl
{
    internal class ReusedInstance
    {
        public ReusedInstance(object instance, HashSet<Type> dependencies)
        {
            Instance = instance;
            Dependencies = dependencies;
        }

        public object Instance { get; }
        public HashSet<Type> Dependencies { get; }
    }
}
