/*
 * Compiles a call to a method resolved by name and signature. CompilerHelper.EmitMethodCall gets
 * the module builder, namespace prefix, method name and signature, plus callbacks that compile the
 * target, emit the call and compile each parameter. The type it returns becomes the node's
 * OperationResult.
 */
using Kontur.Forms.Flash.Utils.Emit;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class ExternalCallOperationCompiler : OperationCompilerBase<ExternalCallOperation>
	{
		public ExternalCallOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.ExternalCall, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(ExternalCallOperation operation, ICompilationContext context)
		{
			var result = CompilerHelper.EmitMethodCall(
				context.Il,
				context.ModuleBuilder,
				context.NamespacePrefix,
				operation.MethodName,
				operation.Signature,
				() => OperationCompilerFactory.Compile(operation.Target, context).RealType,
				methodInfo => context.Il.SafeCall(methodInfo),
				(paramsDescription, callParameter) =>
				{
					// Each argument is compiled and then converted from its compiled type to the
					// parameter type given by the matching description.
					var parameterOperationResult = OperationCompilerFactory.Compile(callParameter, context);
					ConvertCompilerHelper.ConvertType(context.Il, parameterOperationResult.ToType(), paramsDescription.Type);
				},
				operation.Parameters);

			return result.ToOperationResult();
		}
	}
}
