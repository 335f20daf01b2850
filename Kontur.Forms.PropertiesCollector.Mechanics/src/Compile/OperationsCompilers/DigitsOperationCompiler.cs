/*
 * Compiles a digits node. The target value is pushed, and then a static DecimalDigits method
 * chosen by the node's mode is called on it. The method is looked up by name through reflection,
 * and only a nullable decimal target is accepted.
 */
using System;

using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.OperationsParsers;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class DigitsOperationCompiler : OperationCompilerBase<DigitsOperation>
	{
		public DigitsOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Digits, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(DigitsOperation operation, ICompilationContext context)
		{
			var resultType = OperationCompilerFactory.Compile(operation.Target, context);

			// Int targets are not converted here, so they are rejected like any other type.
			if (resultType != OperationResult.NullableDecimal)
				throw new NotSupportedException($"Операцию 'digits' нельзя применять к переменным типа '{resultType}'");

			// Each mode maps to one method name, looked up every time a node is compiled. The
			// reported result is NullableDecimal whatever the mode, and an unlisted mode throws
			// ArgumentOutOfRangeException.
			switch (operation.Mode)
			{
				case DigitsMode.Integer:
					context.Il.SafeCall(typeof(DecimalDigits).GetMethod("GetInteger"));
					break;
				case DigitsMode.Fraction:
					context.Il.SafeCall(typeof(DecimalDigits).GetMethod("GetFraction"));
					break;
				case DigitsMode.Total:
					context.Il.SafeCall(typeof(DecimalDigits).GetMethod("GetTotal"));
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			return OperationResult.NullableDecimal;
		}
	}
}
