/*
 * Configures CompareOperationCompiler for the 'Le' (less or equal) operation by providing the
 * decimal and DateTime <= operator methods. It rejects strings and marks the comparison as
 * non-commutative. The base class compiles the operands and emits the call.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

using GrEmit.Utils;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class LeOperationCompiler : CompareOperationCompiler<LeOperation>
	{
		public LeOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Le, operationCompilerFactory)
		{
		}

		protected override MethodInfo DecimalEqualityOperator
		{
			get
			{
				var parameter = Expression.Parameter(typeof(decimal), "x");
				// The boxed lambda x <= 0 exists only for HackHelpers.GetMethodDefinition to
				// extract the decimal <= operator method. The zero constant is never evaluated.
				return HackHelpers.GetMethodDefinition<decimal>(Expression.Lambda<Func<decimal, object>>(Expression.Convert(Expression.LessThanOrEqual(parameter, Expression.Constant(default(decimal))), typeof(object)), parameter));
			}
		}

		protected override MethodInfo StringEqualityOperator
		{
			get
			{
				// Applying 'Le' to strings fails at compile time with a Russian message that
				// strings are not supported.
				throw new NotSupportedException(string.Format("Нельзя применять операцию 'Le' к строкам"));
			}
		}

		protected override MethodInfo DateTimeEqualityOperator
		{
			get { return HackHelpers.GetMethodDefinition<DateTime>(x => x <= default(DateTime)); }
		}

		protected override bool IsCommutative
		{
			// a <= b and b <= a differ, so operand order is kept.
			get { return false; }
		}
	}
}
