// Part of the RoboContainer stand-in: what one container level says about a plugin (a requested type).
using System;
using System.Collections.Generic;

using RoboContainer.Core;

namespace RoboContainer.Impl
{
    internal class PluginConfiguration : IPluginConfigurator
    {
        public bool HasInstance { get; private set; }
        public object Instance { get; private set; }
        public Func<IContainer, Type, string[], object> Factory { get; private set; }
        public List<Type> Pluggables { get; private set; } = new List<Type>();
        public HashSet<Type> Ignored { get; private set; } = new HashSet<Type>();
        public bool? Autosearch { get; private set; }
        public IReusePolicy Reuse { get; private set; }

        public PluginConfiguration Clone()
        {
            var clone = (PluginConfiguration)MemberwiseClone();
            clone.Pluggables = new List<Type>(Pluggables);
            clone.Ignored = new HashSet<Type>(Ignored);
            return clone;
        }

        public IPluginConfigurator UseInstance(object instance)
        {
            HasInstance = true;
            Instance = instance;
            return this;
        }

        public IPluginConfigurator UseInstanceCreatedBy(Func<IContainer, Type, string[], object> create)
        {
            HasInstance = false;
            Factory = create;
            return this;
        }

        public IPluginConfigurator UsePluggable<TPluggable>()
        {
            if(!Pluggables.Contains(typeof(TPluggable)))
                Pluggables.Add(typeof(TPluggable));
            return this;
        }

        public IPluginConfigurator DontUse(params Type[] pluggableTypes)
        {
            Ignored.UnionWith(pluggableTypes);
            return this;
        }

        public IPluginConfigurator UsePluggablesAutosearch(bool useAutosearch)
        {
            Autosearch = useAutosearch;
            return this;
        }

        public IPluginConfigurator ReusePluggable()
        {
            return ReusePluggable(ReusePolicy.SingletonForContainer);
        }

        public IPluginConfigurator ReusePluggable(ReusePolicy reusePolicy)
        {
            return ReusePluggable(BuiltInReusePolicy.For(reusePolicy));
        }

        public IPluginConfigurator ReusePluggable(IReusePolicy reusePolicy)
        {
            Reuse = reusePolicy;
            return this;
        }
    }
}
