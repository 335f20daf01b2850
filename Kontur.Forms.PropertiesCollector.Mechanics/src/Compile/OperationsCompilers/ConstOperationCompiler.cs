/*
 * Emits a literal. The node's ValueType selects which field of its Value is pushed and which
 * result type is reported, and only the field that matches the type is read.
 */
using System;

using Kontur.Forms.Flash.Utils.Emit;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using ValueType = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.ValueType;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class ConstOperationCompiler : OperationCompilerBase<ConstOperation>
	{
		public ConstOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Const, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(ConstOperation operation, ICompilationContext context)
		{
			var valueType = operation.Type;
			var @const = operation.Value;
			switch (valueType)
			{
				case ValueType.String:
					context.Il.Ldstr(@const.stringValue);
					return OperationResult.String;
				// Decimal and Fraction share one representation: both load decimalValue as a
				// nullable decimal and report NullableDecimal.
				case ValueType.Decimal:
				case ValueType.Fraction:
					CompilerHelper.LoadNullableDecimal(context.Il, @const.decimalValue);
					return OperationResult.NullableDecimal;
				case ValueType.Date:
					CompilerHelper.LoadNullableDate(context.Il, @const.dateValue);
					return OperationResult.NullableDate;
				case ValueType.Bool:
					CompilerHelper.LoadBool(context.Il, @const.boolValue);
					return OperationResult.Bool;
				// Any other value type fails at compile time, and the error names the offending
				// type.
				default:
					throw new InvalidOperationException($"Value type '{operation.Type}' is not valid at this point");
			}
		}
	}
}
