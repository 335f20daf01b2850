/*
 * Emits IL that loads a named global value and converts it. For the Var type it converts to
 * whatever system type ConvertToSystemType picks and reports that as the result. For any other
 * value type it converts the loaded global to that type's CLR type and reports the matching result
 * type.
 */
using GrEmit;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class GlobalOperationCompiler : OperationCompilerBase<GlobalOperation>
	{
		public GlobalOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Global, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(GlobalOperation operation, ICompilationContext context)
		{
			var il = context.Il;

			var globalType = context.LoadGlobal(operation.Name);

			if (operation.Type == ValueType.Var)
			{
				// Var means no fixed target type, so the result type comes from the global's own
				// type rather than from the operation.
				var systemType = il.ConvertToSystemType(globalType);
				return systemType.ToOperationResult();
			}
			else
			{
				var targetValueType = operation.Type;
				// ConvertType works on the value LoadGlobal left on the stack. The operation's
				// declared type, not the global's type, decides the result.
				il.ConvertType(globalType, targetValueType.ToType());
				return targetValueType.ToOperationResultType();
			}
		}
	}
}
