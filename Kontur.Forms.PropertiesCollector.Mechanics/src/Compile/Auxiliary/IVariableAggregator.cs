/*
 * Exposes a map from filter function names to their MethodInfo and an Aggregate step over one
 * FieldsContainer within a compilation context. VariableLoader takes a map of the same shape to
 * guard reads of raw variables.
 */
using System.Collections.Generic;
using System.Reflection;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Emitters.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal interface IVariableAggregator
    {
        Dictionary<string, MethodInfo> FilterFunctionNameToMethodInfo { get; }
        void Aggregate(FieldsContainer fieldsContainer, IOperationCompilerFactory operationCompilerFactory,
            ICompilationContext context);
    }
}
