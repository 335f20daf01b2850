/*
 * Compiles a 'not' node. The target is compiled first so that its value sits on the IL stack. Its
 * result type is checked to be Bool, and then a negation is emitted on top of it.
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
    internal class NotOperationCompiler : OperationCompilerBase<NotOperation>
    {
        public NotOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Not, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(NotOperation operation, ICompilationContext context)
        {
            var type = OperationCompilerFactory.Compile(operation.Target, context);
            // A non-Bool target fails at compile time with NotSupportedException, before any
            // negation IL is emitted.
            if (type != OperationResult.Bool)
                throw new NotSupportedException("Операцию 'not' можно применять только к переменным типа 'bool'");
            // This must come after the target's IL, because the negation consumes the value that
            // IL left on the stack.
            context.Il.EmitNot();
            return OperationResult.Bool;
        }
    }
}
