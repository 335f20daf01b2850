/*
 * Describes a user-defined function by its name, typed parameters and body operation, all set once
 * in the constructor. It serves as both IFunctionInfo and ICallInfo over the same values, and
 * FunctionInfoParser creates it.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal class FunctionInfo : IFunctionInfo, ICallInfo
    {
        public FunctionInfo(
            string name,
            IFunctionParameter[] functionParameters,
            IOperation body)
        {
            Name = name;
            FunctionParameters = functionParameters;
            Body = body;
        }

        public string Name { get; }
        public IFunctionParameter[] FunctionParameters { get; }
        public IOperation Body { get; }
    }
}
