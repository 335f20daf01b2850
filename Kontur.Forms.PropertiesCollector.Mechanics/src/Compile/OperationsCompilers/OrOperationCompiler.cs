/*
 * Compiles an 'or' over one or more Bool operands. It emits each operand in turn and folds them
 * with a bitwise Or after every operand except the first, so all operands are evaluated and
 * nothing short-circuits.
 */
using System;
using System.Linq;

using GrEmit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class OrOperationCompiler : OperationCompilerBase<OrOperation>
    {
        public OrOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Or, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(OrOperation operation, ICompilationContext context)
        {
            // An empty operand list is rejected, because no value would then be left on the stack
            // as the result.
            if(!operation.Operands.Any())
                throw new InvalidOperationException("У операции 'or' должно быть больше нуля операндов");
            for(var i = 0; i < operation.Operands.Count; i++)
            {
                var operand = operation.Operands[i];
                var type = OperationCompilerFactory.Compile(operand, context);
                if(type != OperationResult.Bool)
                    throw new NotSupportedException($"Нельзя применять логические операции к типу '{type}'");
                // Example with three operands a, b, c: emit a, emit b, Or, emit c, Or, which
                // leaves one Bool on the stack.
                if (i != 0)
                    context.Il.Or();
            }
            return OperationResult.Bool;
        }
    }
}
