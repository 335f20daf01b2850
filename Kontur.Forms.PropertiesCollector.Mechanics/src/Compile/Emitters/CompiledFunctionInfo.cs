/*
 * Pairs a reflected method with the set of variable names it uses; both are fixed at construction
 * and exposed read-only.
 */
using System.Collections.Generic;
using System.Reflection;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters
{
    internal class CompiledFunctionInfo
    {
        public CompiledFunctionInfo(MethodInfo method, HashSet<string> usedVariables)
        {
            Method = method;
            // The set is stored as the reference passed, so it stays mutable through that
            // reference.
            UsedVariables = usedVariables;
        }

        public MethodInfo Method { get; }
        public HashSet<string> UsedVariables { get; }
    }
}
