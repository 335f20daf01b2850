// Stand-in for RoboContainer's RoboContainer.Core.Container: finds a plugin's pluggables among the scanned classes,
// injects constructor parameters (collections get all pluggables), reuses instances per its reuse policies,
// and makes child containers that override what they configure and share the rest.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using RoboContainer.Impl;
using RoboContainer.Infection;

namespace RoboContainer.Core
{
    public class Container : IContainer
    {
        public Container(Action<IContainerConfigurator> configure)
            : this(null, configure)
        {
        }

        private Container(Container parent, Action<IContainerConfigurator> configure)
        {
            this.parent = parent;
            configuration = new ContainerConfiguration(parent?.configuration);
            configure(configuration);
        }

        public T Get<T>()
        {
            return (T)Get(typeof(T));
        }

        public object Get(Type pluginType)
        {
            Note(pluginType);
            var plugin = configuration.FindPlugin(pluginType);
            if(plugin != null && plugin.HasInstance)
                return plugin.Instance;
            if(plugin?.Factory != null)
                return Resolve(pluginType, null, plugin);
            var pluggables = GetPluggables(pluginType);
            var elementType = ElementTypeOf(pluginType);
            if(pluggables.Length == 0 && elementType != null)
            {
                var all = GetAll(elementType).ToArray();
                var array = Array.CreateInstance(elementType, all.Length);
                Array.Copy(all, array, all.Length);
                return array;
            }
            if(pluggables.Length > 1 && pluggables.Contains(pluginType))
                pluggables = new[] {pluginType};
            // Of several, the only one with a constructor marked for the container is the one meant for it.
            if(pluggables.Length > 1)
            {
                var marked = pluggables.Where(t => MarkedConstructor(t) != null).ToArray();
                if(marked.Length == 1)
                    pluggables = marked;
            }
            if(pluggables.Length != 1)
            {
                throw new ContainerException(pluggables.Length == 0
                                                 ? $"No pluggable found for plugin {pluginType}"
                                                 : $"Several pluggables found for plugin {pluginType}: {string.Join(", ", pluggables.Select(t => t.ToString()))}");
            }
            return Resolve(pluginType, pluggables[0], plugin);
        }

        public IEnumerable<T> GetAll<T>()
        {
            return GetAll(typeof(T)).Cast<T>().ToArray();
        }

        public IEnumerable<object> GetAll(Type pluginType)
        {
            Note(pluginType);
            var plugin = configuration.FindPlugin(pluginType);
            if(plugin != null && plugin.HasInstance)
                return new[] {plugin.Instance};
            if(plugin?.Factory != null)
                return new[] {Resolve(pluginType, null, plugin)};
            return GetPluggables(pluginType).Select(pluggableType => Resolve(pluginType, pluggableType, plugin)).ToArray();
        }

        public IContainer With(Action<IContainerConfigurator> configure)
        {
            return new Container(this, configure);
        }

        private Type[] GetPluggables(Type pluginType)
        {
            if(parent != null && !configuration.ChangesSearchFor(pluginType))
                return parent.GetPluggables(pluginType);
            return pluggablesCache.GetOrAdd(pluginType, FindPluggables);
        }

        private Type[] FindPluggables(Type pluginType)
        {
            var plugin = configuration.FindPlugin(pluginType);
            var named = (plugin?.Pluggables ?? Enumerable.Empty<Type>())
                .Concat(pluginType.GetCustomAttributes<UsePluggableAttribute>(false).Select(a => a.PluggableType))
                .SelectMany(t => Close(t, pluginType))
                .Distinct()
                .ToArray();
            if(named.Length > 0 || ElementTypeOf(pluginType) != null)
                return named;
            if(plugin?.Autosearch == false || pluginType.IsValueType || pluginType == typeof(string))
                return new Type[0];
            var candidates = configuration.Types.Concat(pluginType.IsClass && !pluginType.IsAbstract ? new[] {pluginType} : new Type[0]);
            return candidates
                .Distinct()
                .SelectMany(t => Close(t, pluginType))
                .Distinct()
                .Where(t => plugin == null || !plugin.Ignored.Contains(t))
                .Where(t => configuration.FindPluggable(t)?.Ignored != true && !t.IsDefined(typeof(IgnoredPluggableAttribute), false))
                .ToArray();
        }

        /// <summary>The type (or the type closed over the plugin's type arguments) if it serves the plugin.</summary>
        private static IEnumerable<Type> Close(Type type, Type pluginType)
        {
            if(!type.IsGenericTypeDefinition)
                return pluginType.IsAssignableFrom(type) ? new[] {type} : new Type[0];
            if(!pluginType.IsGenericType || pluginType.ContainsGenericParameters)
                return new Type[0];
            var closed = new List<Type>();
            var bases = type.GetInterfaces().ToList();
            for(var baseType = type; baseType != null; baseType = baseType.BaseType)
                bases.Add(baseType);
            foreach(var baseType in bases.Where(b => b.IsGenericType && b.GetGenericTypeDefinition() == pluginType.GetGenericTypeDefinition()))
            {
                var map = new Dictionary<Type, Type>();
                if(!Unify(baseType, pluginType, map))
                    continue;
                var arguments = type.GetGenericArguments().Select(a => map.TryGetValue(a, out var bound) ? bound : null).ToArray();
                if(arguments.Any(a => a == null))
                    continue;
                try
                {
                    var closedType = type.MakeGenericType(arguments);
                    if(pluginType.IsAssignableFrom(closedType))
                        closed.Add(closedType);
                }
                catch(ArgumentException)
                {
                    // The type arguments break the type's constraints.
                }
            }
            return closed;
        }

        private static bool Unify(Type pattern, Type actual, Dictionary<Type, Type> map)
        {
            if(pattern.IsGenericParameter)
            {
                if(map.TryGetValue(pattern, out var bound))
                    return bound == actual;
                map[pattern] = actual;
                return true;
            }
            if(pattern.IsGenericType && actual.IsGenericType && pattern.GetGenericTypeDefinition() == actual.GetGenericTypeDefinition())
            {
                var patternArguments = pattern.GetGenericArguments();
                var actualArguments = actual.GetGenericArguments();
                return patternArguments.Zip(actualArguments, (p, a) => Unify(p, a, map)).All(unified => unified);
            }
            return pattern == actual;
        }

        private static Type ElementTypeOf(Type type)
        {
            if(type.IsArray)
                return type.GetElementType();
            if(!type.IsGenericType)
                return null;
            var definition = type.GetGenericTypeDefinition();
            return collectionTypes.Contains(definition) ? type.GetGenericArguments()[0] : null;
        }

        private object Resolve(Type pluginType, Type pluggableType, PluginConfiguration plugin)
        {
            Note(pluggableType);
            var policy = PolicyFor(pluginType, pluggableType, plugin);
            // A pluggable configured for reuse (ReuseIt) is one instance whichever of its plugins asks for it.
            var key = Tuple.Create(pluggableType != null && policy == configuration.FindPluggable(pluggableType)?.Reuse ? pluggableType : pluginType, pluggableType);
            var defining = this;
            while(defining.parent != null && !defining.configuration.Configures(pluginType) && !defining.configuration.Configures(pluggableType))
                defining = defining.parent;
            // Always: one instance where it is configured, built there. Other policies: the nearest instance
            // that is valid here; a new one is built here and kept as high up as it stays valid.
            var always = (policy as BuiltInReusePolicy)?.Kind == ReusePolicy.Always;
            var creator = always ? defining : this;
            lock(defining.locks.GetOrAdd(key, _ => new object()))
            {
                for(var level = creator;; level = level.parent)
                {
                    if(level.slots.TryGetValue(key, out var slot) && slot.Value is ReusedInstance reused && creator.IsValid(reused, level))
                    {
                        if(!always)
                            NoteAll(reused.Dependencies);
                        return reused.Instance;
                    }
                    if(level == defining)
                        break;
                }
                var created = creator.Create(pluginType, pluggableType, plugin, !always);
                var target = creator;
                while(target != defining && creator.IsValid(created, target.parent))
                    target = target.parent;
                target.slots.GetOrAdd(key, _ => policy.CreateSlot()).Value = created;
                return created.Instance;
            }
        }

        /// <summary>
        /// An instance kept at <paramref name="level"/> is valid here when no level from here up to it
        /// (itself excluded) configures anything its creation asked for.
        /// </summary>
        private bool IsValid(ReusedInstance reused, Container level)
        {
            for(var current = this; current != level; current = current.parent)
            {
                if(reused.Dependencies.Any(current.configuration.Configures))
                    return false;
            }
            return true;
        }

        private IReusePolicy PolicyFor(Type pluginType, Type pluggableType, PluginConfiguration plugin)
        {
            var pluggable = pluggableType == null ? null : configuration.FindPluggable(pluggableType);
            if(pluggable?.Reuse != null && !pluggable.Reuse.Overridable)
                return pluggable.Reuse;
            var declared = pluginType.GetCustomAttribute<PluginAttribute>(false) ?? pluggableType?.GetCustomAttribute<PluginAttribute>(false);
            return plugin?.Reuse ?? pluggable?.Reuse ?? BuiltInReusePolicy.For(declared?.ReusePluggable ?? ReusePolicy.SingletonForContainer);
        }

        private ReusedInstance Create(Type pluginType, Type pluggableType, PluginConfiguration plugin, bool passDependencies)
        {
            var mark = Tuple.Create(this, pluginType, pluggableType);
            var inProgress = building ?? (building = new HashSet<object>());
            if(!inProgress.Add(mark))
                throw new ContainerException($"Cyclic dependency while creating {pluggableType ?? pluginType}");
            var stack = frames ?? (frames = new Stack<HashSet<Type>>());
            var dependencies = new HashSet<Type>();
            stack.Push(dependencies);
            try
            {
                var instance = pluggableType == null ? plugin.Factory(this, pluginType, new string[0]) : Construct(pluggableType);
                return new ReusedInstance(instance, dependencies);
            }
            catch(Exception e)
            {
                var cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                throw new ContainerException($"Failed to create {pluggableType ?? pluginType} for plugin {pluginType}", cause);
            }
            finally
            {
                stack.Pop();
                inProgress.Remove(mark);
                if(passDependencies)
                    NoteAll(dependencies);
            }
        }

        private object Construct(Type type)
        {
            var constructor = MarkedConstructor(type)
                              ?? type.GetConstructors()
                                     // A copy constructor (Newtonsoft's JsonSerializerSettings has one) needs an instance first.
                                     .Where(c => c.GetParameters().All(p => p.ParameterType != type))
                                     .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if(constructor == null)
                throw new ContainerException($"{type} has no public constructor");
            var arguments = constructor.GetParameters()
                                       .Select(p => p.HasDefaultValue && (p.ParameterType.IsValueType || p.ParameterType == typeof(string))
                                                        ? p.DefaultValue
                                                        : Get(p.ParameterType))
                                       .ToArray();
            return constructor.Invoke(arguments);
        }

        private static ConstructorInfo MarkedConstructor(Type type)
        {
            return type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                       .FirstOrDefault(c => c.IsDefined(typeof(ContainerConstructorAttribute), false));
        }

        private static void Note(Type type)
        {
            if(type != null && frames != null && frames.Count > 0)
                frames.Peek().Add(type);
        }

        private static void NoteAll(IEnumerable<Type> types)
        {
            if(frames != null && frames.Count > 0)
                frames.Peek().UnionWith(types);
        }

        /// <summary>Per thread: the plugins asked for while each instance under construction is being built.</summary>
        [ThreadStatic]
        private static Stack<HashSet<Type>> frames;

        [ThreadStatic]
        private static HashSet<object> building;

        private static readonly Type[] collectionTypes =
            {
                typeof(IEnumerable<>), typeof(ICollection<>), typeof(IList<>), typeof(IReadOnlyCollection<>), typeof(IReadOnlyList<>)
            };

        private readonly Container parent;
        private readonly ContainerConfiguration configuration;
        private readonly ConcurrentDictionary<Type, Type[]> pluggablesCache = new ConcurrentDictionary<Type, Type[]>();
        private readonly ConcurrentDictionary<Tuple<Type, Type>, IReuseSlot> slots = new ConcurrentDictionary<Tuple<Type, Type>, IReuseSlot>();
        private readonly ConcurrentDictionary<Tuple<Type, Type>, object> locks = new ConcurrentDictionary<Tuple<Type, Type>, object>();
    }
}
