/*
 * Emits an if/else-if chain. Each condition's 'if' is compiled to a boolean. When it is true, that
 * condition's 'then' value is stored in one shared local and control jumps to a common end label,
 * where the local is loaded as the node's value. Every 'then' must produce the same type as the
 * first one.
 */
using System;

using GrEmit;

using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class ChooseOperationCompiler : OperationCompilerBase<ChooseOperation>
	{
		public ChooseOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Choose, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(ChooseOperation operation, ICompilationContext context)
		{
			var il = context.Il;

			if (operation.Conditions.Count < 1)
				throw new InvalidOperationException("У операции 'choose' должно быть больше нуля операндов");

			var endTag = il.DefineLabel("end");

			GroboIL.Local result = null;
			for (var i = 0; i < operation.Conditions.Count; i++)
			{
				var condition = operation.Conditions[i];
				var @true = il.DefineLabel("true");
				var @false = il.DefineLabel("false");

				// A condition without an 'if' has no test, so its 'then' runs whenever control
				// reaches it. Conditions after it can then never be selected.
				if (condition.IfOperation != null)
				{
					var boolResult = OperationCompilerFactory.Compile(condition.IfOperation, context);
					if (boolResult != OperationResult.Bool)
						throw new InvalidOperationException($"The results type of 'if' node must be 'boolean', but was '{boolResult}'");

					// Brtrue consumes the boolean, and false jumps past this 'then' to the next
					// condition's test.
					il.Brtrue(@true);
					il.Br(@false);
				}

				il.MarkLabel(@true);

				var thenResult = OperationCompilerFactory.Compile(condition.ThenOperation, context);

				// The local is typed by the first branch. The empty-list check above ensures it
				// exists before it is compared or stored.
				if (i == 0)
					result = il.DeclareLocal(thenResult.ToType());

				if (result.Type != thenResult.ToType())
					throw new InvalidOperationException($"The results type of 'then' node and 'else' node must be the same, but was '{result.Type.ToOperationResult()}' and '{thenResult.ToType().ToOperationResult()}'");

				il.Stloc(result);
				il.Br(endTag);

				il.MarkLabel(@false);
			}

			il.MarkLabel(endTag);
			il.Ldloc(result);

			return result.Type.ToOperationResult();
		}
	}
}
