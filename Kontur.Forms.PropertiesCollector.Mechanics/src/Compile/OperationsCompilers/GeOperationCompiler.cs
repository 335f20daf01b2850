/*
 * Configures CompareOperationCompiler for the 'Ge' (greater or equal) operation by supplying the
 * decimal and DateTime >= operator methods. It refuses strings and marks the comparison as
 * non-commutative. The base class does the operand compiling and emission.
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
	internal class GeOperationCompiler : CompareOperationCompiler<GeOperation>
	{
		public GeOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Ge, operationCompilerFactory)
		{
		}

		protected override MethodInfo DecimalEqualityOperator
		{
			get
			{
				var parameter = Expression.Parameter(typeof(decimal), "x");
				// The lambda x >= 0, boxed to object, exists only so
				// HackHelpers.GetMethodDefinition can pull the decimal >= operator method out of
				// the expression tree. The constant 0 is never evaluated.
				return HackHelpers.GetMethodDefinition<decimal>(Expression.Lambda<Func<decimal, object>>(Expression.Convert(Expression.GreaterThanOrEqual(parameter, Expression.Constant(default(decimal))), typeof(object)), parameter));
			}
		}

		protected override MethodInfo StringEqualityOperator
		{
			get
			{
				// Any attempt to compare strings with 'Ge' fails here at compile time, with a
				// Russian message saying the operation cannot be applied to strings.
				throw new NotSupportedException(string.Format("Нельзя применять операцию 'Ge' к строкам"));
			}
		}

		protected override MethodInfo DateTimeEqualityOperator
		{
			get { return HackHelpers.GetMethodDefinition<DateTime>(x => x >= default(DateTime)); }
		}

		protected override bool IsCommutative
		{
			// Operand order matters, since a >= b is not b >= a.
			get { return false; }
		}
	}
}
