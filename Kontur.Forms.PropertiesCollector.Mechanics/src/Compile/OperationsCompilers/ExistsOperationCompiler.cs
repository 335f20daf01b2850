/*
 * Compiles an existence test. The named variable is loaded through the context, which pushes its
 * value and reports its type. The node then yields a boolean that is true when that value is not
 * null.
 */
using Kontur.Forms.Flash.Utils.Emit;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class ExistsOperationCompiler : OperationCompilerBase<ExistsOperation>
	{
		public ExistsOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Exists, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(ExistsOperation operation, ICompilationContext context)
		{
			OperationResult operationResult = context.LoadVariable(operation.VarName, operation.Match, OperationCompilerFactory);

			var il = context.Il;
			// The value is spilled to a local because the IsNotNull overload used here takes a
			// local instead of reading the stack.
			var temp = il.DeclareLocal(operationResult.ToType());
			il.Stloc(temp);
			
			CompilerHelper.IsNotNull(il, operationResult.ToType(), temp);

			return OperationResult.Bool;
		}
	}
}
