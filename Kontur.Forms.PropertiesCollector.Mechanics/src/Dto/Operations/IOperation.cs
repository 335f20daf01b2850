/*
 * Node of an operation tree that reports its OperationType and the variables it uses directly.
 */
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal interface IOperation
    {
        OperationType OperationType { get; }
        IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet);
    }
}
