/*
 * Emits a short-circuit null-coalescing chain. Operands are compiled in order, each value is
 * stored in one local and tested for non-null, and the first non-null value jumps straight to the
 * end, so later operands are never evaluated. If every operand is null, the last operand's value
 * is what gets loaded.
 */
using System;

using GrEmit;

using Kontur.Forms.Flash.Utils.Emit;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class CoalesceOperationCompiler : OperationCompilerBase<CoalesceOperation>
	{
		public CoalesceOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Coalesce, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(CoalesceOperation operation, ICompilationContext context)
		{
			if (operation.Operands.Count < 2)
				throw new InvalidOperationException("У операции 'coalesce' должно быть больше одного операнда");

			var il = context.Il;
			var end = il.DefineLabel("end");

			var firstFilledType = OperationCompilerFactory.Compile(operation.Operands[0], context);
			
			var current = il.DeclareLocal(firstFilledType.ToType());
			il.Stloc(current);
			CompilerHelper.IsNotNull(il, current);
			il.Brtrue(end);

			for (var i = 1; i < operation.Operands.Count; i++)
			{
				var operandType = OperationCompilerFactory.Compile(operation.Operands[i], context);

				// Every operand must match the first operand's type exactly, and no conversion is
				// attempted.
				if (current.Type != operandType.ToType())
					throw new InvalidOperationException($"У операндов оператора 'coalesce' должен быть одинаковый тип (type1='{current.Type}', type2='{operandType.ToType()}')");

				il.Stloc(current);
				CompilerHelper.IsNotNull(il, current);
				il.Brtrue(end);
			}

			// Example: coalesce(null, 'a', 'b') stores null and falls through, then stores 'a',
			// jumps here and loads 'a'. 'b' is never computed.
			il.MarkLabel(end);
			il.Ldloc(current);

			return current.Type.ToOperationResult();
		}
	}
}
