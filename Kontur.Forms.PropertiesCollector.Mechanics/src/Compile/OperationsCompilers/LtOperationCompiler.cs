using System;
using System.Linq.Expressions;
using System.Reflection;

using GrEmit.Utils;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	/// <summary>
	/// Emits a strict 'less than' comparison. Only decimal and DateTime operators are provided.
	/// </summary>
	internal class LtOperationCompiler : CompareOperationCompiler<LtOperation>
	{
		public LtOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Lt, operationCompilerFactory)
		{
		}

		protected override MethodInfo DecimalEqualityOperator
		{
			get
			{
				var parameter = Expression.Parameter(typeof(decimal), "x");
				// The expression tree serves only to find decimal's < operator method. Its zero
				// constant is not emitted.
				return HackHelpers.GetMethodDefinition<decimal>(Expression.Lambda<Func<decimal, object>>(Expression.Convert(Expression.LessThan(parameter, Expression.Constant(default(decimal))), typeof(object)), parameter));
			}
		}

		protected override MethodInfo StringEqualityOperator
		{
			get
			{
				// Lt cannot be used on strings and fails at compile time.
				throw new NotSupportedException(string.Format("Нельзя применять операцию 'Lt' к строкам"));
			}
		}

		protected override MethodInfo DateTimeEqualityOperator
		{
			get { return HackHelpers.GetMethodDefinition<DateTime>(x => x < default(DateTime)); }
		}

		/// <summary>
		/// The operands are not interchangeable, so their order must be kept.
		/// </summary>
		protected override bool IsCommutative
		{
			get { return false; }
		}
	}
}
