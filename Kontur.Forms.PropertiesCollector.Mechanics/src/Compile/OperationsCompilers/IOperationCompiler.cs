/*
 * Compiler for operations of the kind given by OperationType. Compile emits IL for one operation
 * through the context and reports the result as the Auxiliary OperationResult, selected by the
 * alias because both Dto namespaces are imported.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal interface IOperationCompiler
    {
        OperationType OperationType { get; }
        OperationResult Compile(IOperation operation, ICompilationContext context);
    }
}
