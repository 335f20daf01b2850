/*
 * Describes a user function: a named call with a body operation and typed, named parameters.
 * IFunctionParameter gives the name and ValueType of each parameter.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal interface IFunctionInfo : ICallInfo
    {
        IFunctionParameter[] FunctionParameters { get; }
        IOperation Body { get; }
    }

    internal interface IFunctionParameter
    {
        string Name { get; }
        ValueType Type { get; }
    }
}
