/*
 * Contract for emitting loads of named variables. A plain load returns an OperationResult and an
 * aggregate load returns the field type. Calculated variables can be computed into locals ahead of
 * use, and an index local can be registered. ICompilationContext exposes matching LoadVariable and
 * InitializeIndex members.
 */
using System;
using System.Collections.Generic;
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    internal interface IVariableLoader
    {
        OperationResult LoadVariable(string name, string operationMatch,
            IOperationCompilerFactory operationCompilerFactory, ICompilationContext context);

        Type LoadAggregate(string name, string aggrFunc, string operationMatch, ICompilationContext context);

        /// <summary>
        /// Emits the computation of the named calculated variables at the current IL position, so
        /// later loads reuse their locals.
        /// </summary>
        void InitializeCalculatedVariables(IEnumerable<string> name, IOperationCompilerFactory operationCompilerFactory,
            ICompilationContext context, IPropertySet propertySet);

        void InitializeIndex(GroboIL.Local index);
    }
}
