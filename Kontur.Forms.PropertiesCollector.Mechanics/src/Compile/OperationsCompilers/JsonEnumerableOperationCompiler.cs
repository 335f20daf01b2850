/*
 * Emits IL that creates an empty JsonList or JsonHashSet and fills it from the operation's
 * targets. Each target is compiled onto the stack. Values that are an IEnumerable<T> of their
 * single generic argument are added with AddRange<T>, and all others with Add<T> of their own
 * type. The collection reference is what remains as the result.
 */
using System;
using System.Linq;

using GrEmit;

using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class JsonEnumerableOperationCompiler : OperationCompilerBase<JsonEnumerableOperation>
	{
		public JsonEnumerableOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.JsonEnumerable, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(JsonEnumerableOperation operation, ICompilationContext context)
		{
			var il = context.Il;

			Type jsonEnumerableType;
			if (operation.Type == JsonEnumerableType.JsonList)
				jsonEnumerableType = typeof(JsonList);
			else if (operation.Type == JsonEnumerableType.JsonHashSet)
				jsonEnumerableType = typeof(JsonHashSet);
			else
				throw new InvalidOperationException();

			il.SafeNewobj(jsonEnumerableType.GetConstructor(Type.EmptyTypes));

			foreach (var operationExpression in operation.Targets)
			{
				// Keeps a copy of the collection on the stack, because the call consumes one
				// reference plus the value; the original copy is the final result.
				il.Dup();

				var operationExpressionCompilationResult = OperationCompilerFactory.Compile(operationExpression, context).RealType;

				var genericArgumentTypes = operationExpressionCompilationResult.GetGenericArguments();

				// Needs exactly one generic argument and assignability to IEnumerable of it. A
				// List<decimal?> goes to AddRange<decimal?>. A decimal? also has one argument but
				// is not IEnumerable<decimal>, so it goes to Add<decimal?>. A two-argument generic
				// type always goes to Add.
				if (genericArgumentTypes.Length == 1 && typeof(System.Collections.Generic.IEnumerable<>).MakeGenericType(genericArgumentTypes).IsAssignableFrom(operationExpressionCompilationResult))
				{
					var enumerableArgument = genericArgumentTypes.Single();
					il.SafeCall(jsonEnumerableType.GetMethod("AddRange").MakeGenericMethod(new[] { enumerableArgument }));
				}
				else
				{
					il.SafeCall(jsonEnumerableType.GetMethod("Add").MakeGenericMethod(new[] { operationExpressionCompilationResult }));
				}
			}

			return jsonEnumerableType.ToOperationResult();
		}
	}
}
