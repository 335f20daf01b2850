/*
 * Immutable description of one aggregate: the function name, the generated field that accumulates
 * it, the method that combines values, and a path prefix.
 */
using System.Reflection;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto
{
    internal class AggrInfo
    {
        public AggrInfo(string aggrFunc, FieldInfo field, MethodInfo method, string prefix)
        {
            AggrFunc = aggrFunc;
            // DefaultAggrEmitter reads and writes this field, and FirstAggrEmitter only writes it.
            Field = field;
            Method = method;
            Prefix = prefix;
        }

        public string AggrFunc { get; }
        public FieldInfo Field { get; }
        public MethodInfo Method { get; }
        public string Prefix { get; }
    }
}
