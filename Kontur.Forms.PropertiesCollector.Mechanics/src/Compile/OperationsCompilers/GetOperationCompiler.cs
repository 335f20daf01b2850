using GrEmit;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class GetOperationCompiler : OperationCompilerBase<GetOperation>
	{
		public GetOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Get, operationCompilerFactory)
		{
		}

		/// <summary>
		/// Reads a field or property named by Source from the value produced by Target. The result
		/// is always widened to a nullable type.
		/// </summary>
		protected override OperationResult Compile(GetOperation operation, ICompilationContext context)
		{
			var il = context.Il;

			var target = OperationCompilerFactory.Compile(operation.Target, context);
			var targetType = target.RealType;

			// NOTE Изначально для получения доступа к переменным-объектам использовался префикс '@'
			//		(по аналогии с глобальными переменными), например:
			//			.yu$date$year. Это записывалось в QL-ске как:
			//				//#yu$date/@year
			//		Сейчас, для обратной совместимости, если мы встречаем символ '#', ставим на его место символ '@'
			var source = operation.Source.StartsWith("#") ? "@" + operation.Source.Substring(1) : operation.Source;
			// The member type comes from the target's real type, so the lookup is resolved when
			// the code is compiled, not when it runs.
			var fieldOrPropertyType = il.EmitGetFieldOrProperty(targetType, source);

			// The value is made nullable so that later operations get a uniform nullable result.
			var result = il.ConvertToNullable(fieldOrPropertyType);
			return result.ToOperationResult();
		}
	}
}
