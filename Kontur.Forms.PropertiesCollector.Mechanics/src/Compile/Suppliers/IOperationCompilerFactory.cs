/*
 * Single entry point for compiling any IOperation within a compilation context. VariableLoader
 * calls it on a calculated variable's root operation and then stores the value left on the stack
 * in a local.
 */
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers
{
    internal interface IOperationCompilerFactory
    {
        OperationResult Compile(IOperation operation, ICompilationContext context);
    }
}
