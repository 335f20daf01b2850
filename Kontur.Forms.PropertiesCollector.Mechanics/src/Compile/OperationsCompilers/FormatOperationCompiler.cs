/*
 * Emits IL that builds a string from a format operation's items. A lone string constant becomes
 * one literal. Otherwise a StringBuilder is created, each constant or formatted placeholder value
 * is appended in order, and ToString leaves the string as the String result.
 */
using System;
using System.Linq;
using System.Text;

using GrEmit;

using Kontur.Forms.Flash.Utils.Emit;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Compile.Suppliers;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using OperationResult = Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary.OperationResult;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.OperationsCompilers
{
	internal class FormatOperationCompiler : OperationCompilerBase<FormatOperation>
	{
		public FormatOperationCompiler(IOperationCompilerFactory operationCompilerFactory)
			: base(OperationType.Format, operationCompilerFactory)
		{
		}

		protected override OperationResult Compile(FormatOperation operation, ICompilationContext context)
		{
			var il = context.Il;
			var items = operation.FormatItems;

			// A single item that is a StringConstant skips the builder. A single placeholder still
			// takes the builder path.
			if (items.Count == 1 && (items.Single() as StringConstant) != null)
			{
				var constant = (items.Single() as StringConstant);
				il.Ldstr(constant.Value);

				return OperationResult.String;
			}
			// Capacity is the total constant length plus 10 per placeholder. For "abc", "de" and
			// two placeholders that is 3 + 2 + 2*10 = 25. With no items it is 0, and the result is
			// an empty string.
			int capacity = items.OfType<StringConstant>().Sum(x => x.Value.Length)
			               + items.OfType<PlaceHolderAndFormat>().Count() * 10;

			il.Ldc_I4(capacity);
			il.SafeNewobj(typeof(StringBuilder).GetConstructor(new[] { typeof(int) }));

			foreach (var item in operation.FormatItems)
			{
				var formatItem = item;

				if (formatItem is StringConstant)
				{
					var sc = (StringConstant)formatItem;

					il.Ldstr(sc.Value);
					// Append returns the same builder, so it stays on the stack for the next item
					// and for ToString without a Dup.
					il.SafeCall(typeof(StringBuilder).GetMethod("Append", new[] { typeof(string) }));
				}

				else if (formatItem is PlaceHolderAndFormat)
				{
					var ph = (PlaceHolderAndFormat)formatItem;

					// LoadVariable pushes the placeholder's value, and its type tells
					// ConvertToStringFormat how to turn that value plus ph.Format into the string
					// Append expects.
					var type = context.LoadVariable(ph.PlaceHolder, operation.Match, OperationCompilerFactory).ToType();

					StringifyCompilerHelper.ConvertToStringFormat(context.Il, type, ph.Format);
					il.SafeCall(typeof(StringBuilder).GetMethod("Append", new[] { typeof(string) }));
				}

				else
					throw new NotSupportedException(string.Format("Unknown FormatItem of type '{0}'", item.GetType()));
			}

			il.SafeCall(typeof(StringBuilder).GetMethod("ToString", new Type[0]));

			return OperationResult.String;
		}
	}
}
