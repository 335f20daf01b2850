/*
 * Base class for per-node-type compilers. It stores the operation type it handles and the factory
 * used to compile child nodes. It also turns the untyped IOperation entry point into a typed
 * Compile call. Subclasses emit IL for their node and return that node's result type.
 */
using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal abstract class OperationCompilerBase<TOperation> : IOperationCompiler
        where TOperation : OperationBase
    {
        protected OperationCompilerBase(OperationType operationType, IOperationCompilerFactory operationCompilerFactory)
        {
            OperationType = operationType;
            OperationCompilerFactory = operationCompilerFactory;
        }

        public OperationType OperationType { get; }

        public OperationResult Compile(IOperation operation, ICompilationContext context)
        {
            // An operation that is not a TOperation throws InvalidCastException here instead of
            // compiling.
            return Compile((TOperation)operation, context);
        }

        protected abstract OperationResult Compile(TOperation operation, ICompilationContext context);
        /// <summary>
        /// Subclasses compile their operands recursively through this factory, and each compiled
        /// operand leaves its value on the IL stack.
        /// </summary>
        protected IOperationCompilerFactory OperationCompilerFactory { get; }
    }
}
