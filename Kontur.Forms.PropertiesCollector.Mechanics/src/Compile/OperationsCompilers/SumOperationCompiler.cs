/*
 * Compiles a sum over one or more nullable-decimal operands into a chain of decimal additions,
 * then converts the total back to decimal?. Each operand is compiled and reduced to a plain
 * decimal before the next one. As a result, the stack never holds more than two summands.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using GrEmit;
using GrEmit.Utils;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class SumOperationCompiler : OperationCompilerBase<SumOperation>
    {
        public SumOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            :base(OperationType.Sum, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(SumOperation operation, ICompilationContext context)
        {
            // An empty list is rejected, because no value would be left to convert at the end.
            if(!operation.Operands.Any())
                throw new InvalidOperationException("У операции 'sum' должно быть больше нуля операндов");
            for(var i = 0; i < operation.Operands.Count; i++)
            {
                var operand = operation.Operands[i];
                var type = OperationCompilerFactory.Compile(operand, context);
                if(type != OperationResult.NullableDecimal)
                    throw new NotSupportedException($"Нельзя применять операцию сложения к типу '{type}'");
                // Each nullable operand is reduced to a plain decimal so that the addition
                // receives two decimals.
                context.Il.LoadValueOrDefault(type.ToType());
                // The lambda only serves to obtain decimal's addition method, which is called
                // after every operand except the first. For operands 1, 2, 3 the IL computes (1 +
                // 2) + 3.
                if(i != 0)
                    context.Il.SafeCall(HackHelpers.GetMethodDefinition((decimal x) => (object)(x + x)));
            }
            context.Il.ConvertType(typeof(decimal), typeof(decimal?));
            return OperationResult.NullableDecimal;
        }
    }
}
