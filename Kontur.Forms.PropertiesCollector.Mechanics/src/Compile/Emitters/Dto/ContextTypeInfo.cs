/*
 * Describes a generated context type together with its per-prefix helper methods. Each
 * ContextMethodInfo bundles the reflected methods emitted for one path prefix, and ContextTypeInfo
 * pairs the type with the list of those bundles.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto
{
    internal class ContextMethodInfo
    {
        /// <summary>
        /// The arguments are positional in the order count-and-aggregate, clear, force-calculate,
        /// end-cooldown, count-increment-start, which differs from the order of the properties
        /// below, so keep callers in step with it.
        /// </summary>
        public ContextMethodInfo(string prefix, MethodInfo countAndAggregateMethod, MethodInfo clearMethod, MethodInfo forceCalculatePropertiesMethod, MethodInfo endCooldownMethod, MethodInfo countIncStartMethod)
        {
            Prefix = prefix;
            CountAndAggregateMethod = countAndAggregateMethod;
            ClearMethod = clearMethod;
            ForceCalculatePropertiesMethod = forceCalculatePropertiesMethod;
            EndCooldownMethod = endCooldownMethod;
            CountIncStartMethod = countIncStartMethod;
        }
        public string Prefix { get; }
        public MethodInfo ClearMethod { get; }
        public MethodInfo ForceCalculatePropertiesMethod { get; }
        public MethodInfo EndCooldownMethod { get; }
        public MethodInfo CountAndAggregateMethod { get; }
        public MethodInfo CountIncStartMethod { get; }
    }

    internal class ContextTypeInfo
    {
        public ContextTypeInfo(Type type, List<ContextMethodInfo> contextMethodInfos)
        {
            Type = type;
            // The list is stored by reference, so entries added later by the caller show up here.
            ContextMethodInfos = contextMethodInfos;
        }
        public Type Type { get; }

        public List<ContextMethodInfo> ContextMethodInfos { get; }
    }
}
