/*
 * Emits IL that multiplies one or more nullable-decimal operands left to right. Each operand is
 * compiled and unwrapped to decimal. Starting from the second, each is multiplied into the running
 * product on the stack. The final product is wrapped back to decimal?.
 */
using System;
using System.Linq;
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
	internal class MultiplyOperationCompiler : OperationCompilerBase<MultiplyOperation>
	{
		public MultiplyOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Multiply, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(MultiplyOperation operation, ICompilationContext context)
		{
			// Zero operands would leave nothing on the stack to wrap, so they are rejected.
			if (!operation.Operands.Any())
				throw new InvalidOperationException("У операции 'multiply' должно быть больше нуля операндов");

			for (var i = 0; i < operation.Operands.Count; i++)
			{
				var o = operation.Operands[i];
				var compilationResult = OperationCompilerFactory.Compile(o, context);
				// Each operand is checked right after compiling. The first non-decimal one stops
				// compilation.
				if (compilationResult != OperationResult.NullableDecimal)
					throw new NotSupportedException(string.Format("Нельзя применять операцию умножения к типу '{0}'", compilationResult));
				// The default value is taken in place of null, so a null operand makes the product
				// 0 if that default is 0.
				context.Il.LoadValueOrDefault(compilationResult.ToType());
				// The first operand just seeds the product. For operands 2, 3, 4 the stack goes 2,
				// then 2*3 = 6, then 6*4 = 24. A single operand is only unwrapped and rewrapped.
				if (i != 0)
				{
					var parameter = Expression.Parameter(typeof(decimal), "x");
					context.Il.SafeCall(HackHelpers.GetMethodDefinition(Expression.Lambda<Func<decimal, object>>(Expression.Convert(Expression.Multiply(parameter, parameter), typeof(object)), parameter)));
				}
			}

			context.Il.ConvertType(typeof(decimal), typeof(decimal?));
			return OperationResult.NullableDecimal;
		}
	}
}
