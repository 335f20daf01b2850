/*
 * Compiles a round node into decimal.Round(value, digits, MidpointRounding) on a nullable-decimal
 * target, then wraps the result back into decimal?. The digit count is a constant taken from the
 * operation at compile time.
 */
using System;

using GrEmit;
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
    internal class RoundOperationCompiler : OperationCompilerBase<RoundOperation>
    {
        public RoundOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
            : base(OperationType.Round, operationCompilerFactory)
        {
        }

        protected override OperationResult Compile(RoundOperation operation, ICompilationContext context)
        {
            var type = OperationCompilerFactory.Compile(operation.Target, context);
            if (type != OperationResult.NullableDecimal)
                throw new NotSupportedException($"Операцию 'round' нельзя применять к переменным типа '{type}'");
            // The nullable target is reduced to a plain decimal here, because decimal.Round takes
            // a non-nullable decimal.
            context.Il.LoadValueOrDefault(type.ToType());
            context.Il.Ldc_I4(operation.FractionalDigits);
            context.Il.Ldc_I4(1); // MidpointRounding.AwayFromZero
            // With 2 digits, 2.345 becomes 2.35 and -2.345 becomes -2.35, whereas banker's
            // rounding would give 2.34 and -2.34.
            context.Il.SafeCall(typeof(decimal).GetMethod(nameof(decimal.Round), new[] { typeof(decimal), typeof(int), typeof(MidpointRounding)}));
            // Wrapping the result back into decimal? keeps it consistent with the result type that
            // the other numeric nodes return.
            context.Il.ConvertToNullable(typeof(decimal));
            return OperationResult.NullableDecimal;
        }      
    }
}
