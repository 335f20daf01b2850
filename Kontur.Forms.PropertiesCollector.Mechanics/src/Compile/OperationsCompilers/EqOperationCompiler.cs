/*
 * Equality comparison. It supplies the == operators for decimal, string and DateTime, and it
 * returns true for IsCommutative, so two null operands reach the operator instead of yielding
 * false.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

using GrEmit.Utils;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class EqOperationCompiler : CompareOperationCompiler<EqOperation>
	{
		public EqOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Eq, operationCompilerFactory)
		{
		}

		protected override MethodInfo DecimalEqualityOperator
		{
			get
			{
				// The lambda is never executed. Its constant only fixes the operand types, so
				// HackHelpers.GetMethodDefinition can take the == operator method out of the
				// expression.
				Expression<Func<decimal, object>> lambda = x => x == 0;
				return HackHelpers.GetMethodDefinition(lambda);
			}
		}

		protected override MethodInfo StringEqualityOperator { get { return HackHelpers.GetMethodDefinition<string>(x => x == ""); } }

		protected override MethodInfo DateTimeEqualityOperator
		{
			get { return HackHelpers.GetMethodDefinition<DateTime>(x => x == DateTime.MinValue); }
		}
		protected override bool IsCommutative { get { return true; } }
	}
}
