/*
 * Compiles a variable reference by letting the compilation context load it. The aggregate
 * function, the match and the factory are passed along so that the context can compile nested
 * parts. When the requested type is Var, the loaded type passes through unchanged; otherwise the
 * value is converted to the declared type.
 */
using System;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class VarOperationCompiler : OperationCompilerBase<VarOperation>
    {
        public VarOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Var, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(VarOperation operation, ICompilationContext context)
        {
            var result = context.LoadVariable(operation.Name, operation.AggrFunc,
                operation.Match, OperationCompilerFactory);
            // Var requests no explicit type, so the loaded result and its type are returned as
            // they are.
            if (operation.Type == Dto.Auxiliary.ValueType.Var)
                return result;
            var targetType = operation.Type;
            // The conversion starts from the type actually loaded, and the declared type becomes
            // the node's reported result.
            context.Il.ConvertType(result.ToType(), targetType.ToType());
            return targetType.ToOperationResultType();
        }
    }
}
