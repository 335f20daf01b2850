/*
 * Emits IL that measures a string or JsonList operand and yields the count as a nullable decimal.
 * The compiled value is stored in a local, then branched on. One branch reads string Length or
 * JsonList Count and widens it to decimal?. The other pushes 0.
 */
using System;

using GrEmit;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class LengthOperationCompiler : OperationCompilerBase<LengthOperation>
	{
		public LengthOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Length, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(LengthOperation operation, ICompilationContext context)
		{
			var il = context.Il;

			var type = OperationCompilerFactory.Compile(operation.Target, context);
			// Only String and JsonList results are accepted. Anything else throws at compile time.
			if (type != OperationResult.String && type != OperationResult.JsonList)
				throw new NotSupportedException("Операцию 'length' можно применять только к переменным типа 'string' и 'jsonList'");

			// The local lets the value be tested and then reloaded for the property call.
			var local = il.DeclareLocal(type.ToType());
			il.Stloc(local);

			// The branch keys on the stored reference. A missing string or list yields 0 instead
			// of a failing property call.
			il.EmitIfThenElse(
				() => il.Ldloc(local),
				() =>
				{
					il.Ldloc(local);

					// Exactly one of these two calls fires, because the check above limits type to
					// these two results.
					if (type == OperationResult.String)
						il.SafeCall(typeof(string).GetProperty("Length").GetGetMethod());
					if (type == OperationResult.JsonList)
						il.SafeCall(typeof(JsonList).GetProperty("Count").GetGetMethod());

					il.ConvertType(typeof(int), typeof(decimal?));
				},
				() => il.LoadNullableDecimal(decimal.Zero));

			return OperationResult.NullableDecimal;
		}
	}
}
