/*
 * A named variable whose value is computed from the operation tree at RootOperation.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal interface ICalculatedVariableInfo : IVariableInfo
    {
        IOperation RootOperation { get; }
    }
}
