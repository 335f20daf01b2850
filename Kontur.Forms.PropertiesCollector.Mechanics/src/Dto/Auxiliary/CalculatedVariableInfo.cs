/*
 * Holds a calculated variable's name together with the root of the operation tree that computes
 * it; both are fixed at construction.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class CalculatedVariableInfo : ICalculatedVariableInfo
    {
        public CalculatedVariableInfo(string name, IOperation rootOperation)
        {
            Name = name;
            RootOperation = rootOperation;
        }

        public string Name { get; }
        public IOperation RootOperation { get; }
    }
}
