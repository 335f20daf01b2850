/*
 * Compiles a cast node. The target operation's IL is emitted first, which leaves its value on the
 * stack. ConvertCompilerHelper then converts that value from the target's result type to the type
 * the node names, and that type becomes the reported result.
 */
using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class CastOperationCompiler : OperationCompilerBase<CastOperation>
	{
		public CastOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Cast, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(CastOperation operation, ICompilationContext context)
		{
			var currentType = OperationCompilerFactory.Compile(operation.Target, context);

			ConvertCompilerHelper.ConvertType(context.Il, currentType.ToType(), operation.Type.ToType());

			// The reported result is the requested type, whatever the target produced.
			return operation.Type.ToOperationResultType();
		}
	}
}
