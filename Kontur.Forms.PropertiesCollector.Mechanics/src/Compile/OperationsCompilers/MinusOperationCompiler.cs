/*
 * Emits IL for unary minus as 0 - x. A decimal zero is pushed first, then the target, which must
 * compile to a nullable decimal, is unwrapped to decimal. The decimal subtraction operator is
 * called, and the difference is wrapped back to decimal?.
 */
using System;
using System.Linq.Expressions;

using GrEmit;
using GrEmit.Utils;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class MinusOperationCompiler : OperationCompilerBase<MinusOperation>
	{
		public MinusOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Minus, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(MinusOperation operation, ICompilationContext context)
		{
			// Zero is pushed before the target so it becomes the left operand. For x = 5 this
			// gives 0 - 5 = -5.
			CompilerHelper.LoadDecimal(context.Il, decimal.Zero);

			var targetOperationResult = OperationCompilerFactory.Compile(operation.Target, context);

			if (targetOperationResult != OperationResult.NullableDecimal)
				throw new NotSupportedException(string.Format("Операцию 'minus' нельзя применять к переменным типа '{0}'", targetOperationResult));

			// Turns the decimal? into a plain decimal for the operator. If the default for decimal
			// (0) is used, a null target gives 0 - 0 = 0, not null.
			CompilerHelper.LoadValueOrDefault(context.Il, targetOperationResult.ToType());

			var parameter = Expression.Parameter(typeof(decimal), "x");
			// Subtract(parameter, parameter) only serves to let GetMethodDefinition find the
			// decimal subtraction operator. The call itself takes the two stacked values.
			context.Il.SafeCall(HackHelpers.GetMethodDefinition(Expression.Lambda<Func<decimal, object>>(Expression.Convert(Expression.Subtract(parameter, parameter), typeof(object)), parameter)));

			context.Il.ConvertType(typeof(decimal), typeof(decimal?));

			return OperationResult.NullableDecimal;
		}
	}
}
