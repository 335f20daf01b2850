// Part of the RoboContainer stand-in: the configuration of one container level (its own settings over its parent's).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using RoboContainer.Core;
using RoboContainer.Infection;

namespace RoboContainer.Impl
{
    internal class ContainerConfiguration : IContainerConfigurator
    {
        public ContainerConfiguration(ContainerConfiguration parent)
        {
            this.parent = parent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ScanLoadedCompanyAssemblies()
        {
            var callerName = Assembly.GetCallingAssembly().GetName().Name;
            var prefixes = new[] {callerName, new StackFrame(1).GetMethod()?.DeclaringType?.Namespace}
                .Where(name => !string.IsNullOrEmpty(name))
                .Select(name => name.Split('.')[0] + ".")
                .ToArray();
            ScanLoadedAssemblies(name => name == callerName || prefixes.Any(name.StartsWith));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ScanCallingAssembly()
        {
            Scan(Assembly.GetCallingAssembly());
        }

        public void ScanLoadedAssembliesWithPrefix(string prefix)
        {
            ScanLoadedAssemblies(name => name.StartsWith(prefix));
        }

        public IPluginConfigurator ForPlugin<TPlugin>()
        {
            return ForPlugin(typeof(TPlugin));
        }

        public IPluginConfigurator ForPlugin(Type pluginType)
        {
            if(!plugins.TryGetValue(pluginType, out var plugin))
                plugins[pluginType] = plugin = parent?.FindPlugin(pluginType)?.Clone() ?? new PluginConfiguration();
            return plugin;
        }

        public IPluggableConfigurator ForPluggable(Type pluggableType)
        {
            if(!pluggables.TryGetValue(pluggableType, out var pluggable))
                pluggables[pluggableType] = pluggable = parent?.FindPluggable(pluggableType)?.Clone() ?? new PluggableConfiguration();
            return pluggable;
        }

        public PluginConfiguration FindPlugin(Type pluginType)
        {
            return plugins.TryGetValue(pluginType, out var plugin) ? plugin : parent?.FindPlugin(pluginType);
        }

        public PluggableConfiguration FindPluggable(Type pluggableType)
        {
            return pluggables.TryGetValue(pluggableType, out var pluggable) ? pluggable : parent?.FindPluggable(pluggableType);
        }

        /// <summary>This level itself (not its parent) configures the type as plugin or pluggable.</summary>
        public bool Configures(Type type)
        {
            return type != null && (plugins.ContainsKey(type) || pluggables.ContainsKey(type));
        }

        /// <summary>This level may find other pluggables for the plugin than its parent does.</summary>
        public bool ChangesSearchFor(Type pluginType)
        {
            return plugins.ContainsKey(pluginType) || pluggables.Count > 0 || types.Count > 0;
        }

        /// <summary>The concrete classes of the scanned assemblies, the parent's included.</summary>
        public IEnumerable<Type> Types
        {
            get { return parent == null ? types : parent.Types.Concat(types); }
        }

        private void ScanLoadedAssemblies(Func<string, bool> nameMatches)
        {
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => nameMatches(a.GetName().Name)));
            var seen = new HashSet<string>(queue.Select(a => a.FullName));
            while(queue.Count > 0)
            {
                var assembly = queue.Dequeue();
                Scan(assembly);
                // Referenced company assemblies count as loaded: the runtime loads them only when first used.
                foreach(var reference in assembly.GetReferencedAssemblies().Where(r => nameMatches(r.Name) && seen.Add(r.FullName)))
                {
                    try
                    {
                        queue.Enqueue(Assembly.Load(reference));
                    }
                    catch(Exception)
                    {
                        // An assembly that is not there is not scanned.
                    }
                }
            }
        }

        private void Scan(Assembly assembly)
        {
            if(assembly.IsDynamic || !scanned.Add(assembly))
                return;
            Type[] assemblyTypes;
            try
            {
                assemblyTypes = assembly.GetTypes();
            }
            catch(ReflectionTypeLoadException e)
            {
                assemblyTypes = e.Types.Where(t => t != null).ToArray();
            }
            // A type only non-public constructors of which are unmarked, or whose constructors all ask for a value (a value type
            // with no default) the container has none of, is made by its own code (or a derived type's), not found for a plugin.
            types.AddRange(assemblyTypes.Where(t => t.IsClass && !t.IsAbstract && !t.Name.Contains("<") && !typeof(Delegate).IsAssignableFrom(t)
                                                    && t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                                        .Any(c => (c.IsPublic || c.IsDefined(typeof(ContainerConstructorAttribute), false))
                                                                  && c.GetParameters().All(p => !p.ParameterType.IsValueType || p.HasDefaultValue))));
        }

        private readonly ContainerConfiguration parent;
        private readonly Dictionary<Type, PluginConfiguration> plugins = new Dictionary<Type, PluginConfiguration>();
        private readonly Dictionary<Type, PluggableConfiguration> pluggables = new Dictionary<Type, PluggableConfiguration>();
        private readonly List<Type> types = new List<Type>();
        private readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
    }
}
