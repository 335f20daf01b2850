/*
 * Holds the name and value type of one function parameter, as produced by FunctionInfoParser.
 */
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class FunctionParameter : IFunctionParameter
    {
        public FunctionParameter(string name, ValueType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public ValueType Type { get; }

        /// <summary>
        /// This is a static field shared by all instances and is not set by the constructor.
        /// </summary>
        public static string ServiceParamName = "__service_param1";
    }
}
