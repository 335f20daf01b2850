/*
 * Configures CompareOperationCompiler for the 'Gt' (strictly greater) operation by supplying the
 * decimal and DateTime > operator methods. It rejects strings and declares the comparison
 * non-commutative. Emission of operands and the call is left to the base class.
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
	internal class GtOperationCompiler : CompareOperationCompiler<GtOperation>
	{
		public GtOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Gt, operationCompilerFactory)
		{
		}

		protected override MethodInfo DecimalEqualityOperator
		{
			get
			{
				var parameter = Expression.Parameter(typeof(decimal), "x");
				// Builds x > 0 boxed to object only so HackHelpers.GetMethodDefinition can extract
				// the decimal > operator method. The constant is never evaluated.
				return HackHelpers.GetMethodDefinition<decimal>(Expression.Lambda<Func<decimal, object>>(Expression.Convert(Expression.GreaterThan(parameter, Expression.Constant(default(decimal))), typeof(object)), parameter));
			}
		}

		protected override MethodInfo StringEqualityOperator
		{
			get
			{
				// Strings are not ordered here. Asking for a string operator throws at compile
				// time.
				throw new NotSupportedException(string.Format("Нельзя применять операцию 'Gt' к строкам"));
			}
		}

		protected override MethodInfo DateTimeEqualityOperator
		{
			get { return HackHelpers.GetMethodDefinition<DateTime>(x => x > default(DateTime)); }
		}

		protected override bool IsCommutative
		{
			// a > b and b > a differ, so the operands must keep their order.
			get { return false; }
		}
	}
}
