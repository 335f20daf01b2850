/*
 * Emits IL that creates a JsonObject and, for each key/value pair, compiles the key and value onto
 * the stack and calls Add with the value's real type as generic argument. Keys must compile to
 * strings. The object reference remains as the String-free JsonObject result.
 */
using System;

using GrEmit;

using Kontur.Forms.PropertiesCollector.Common.Interoperability;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class JsonObjectOperationCompiler : OperationCompilerBase<JsonObjectOperation>
	{
		public JsonObjectOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.JsonObject, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(JsonObjectOperation operation, ICompilationContext context)
		{
			var il = context.Il;

			il.SafeNewobj(typeof(JsonObject).GetConstructor(Type.EmptyTypes));

			foreach (var kvp in operation.Kvps)
			{
				// Stack becomes object, object, key, value. Add consumes the copy with key and
				// value, leaving the original for the next pair and the result.
				il.Dup();

				var key = OperationCompilerFactory.Compile(kvp.Key, context);
				// A non-string key aborts compilation, after its IL has already been emitted.
				if (key.OperationResultType != OperationResultType.String)
					throw new InvalidOperationException();

				var value = OperationCompilerFactory.Compile(kvp.Value, context);

				// The generic Add is closed over the value's real type, so each pair may carry a
				// different value type.
				var indexer = typeof(JsonObject).GetMethod("Add").MakeGenericMethod(value.RealType);
				il.SafeCall(indexer);
			}

			return OperationResult.JsonObject;
		}
	}
}
