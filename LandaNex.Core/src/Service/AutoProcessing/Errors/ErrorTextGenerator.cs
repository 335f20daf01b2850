/*
 * Formats an error report: the operation line first, then, when there is an exception, its
 * message, an optional comment and its full ToString under a technical heading. With a null
 * exception only the operation line is returned, without a trailing newline.
 */
using System;
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors
{
	public class ErrorTextGenerator : IErrorTextGenerator
	{
		public string Generate(string operationName, Exception exception)
		{
			if (operationName == null)
				throw new ArgumentNullException(nameof(operationName));
			var operationLine = $"Название операции: '{operationName}'.";
			if (exception == null)
				return operationLine;
			var builder = new StringBuilder()
				.AppendLine(operationLine);
			builder.AppendLine();
			builder.AppendLine($"Ошибка: {exception.Message}");
			// The comment line appears only for exceptions that implement IExceptionWithComment.
			if (exception is IExceptionWithComment exceptionWithComment)
				builder.AppendLine($"Комментарий: {exceptionWithComment.Comment}");
			builder.AppendLine();
			builder.AppendLine("Техническая информация:");
			builder.AppendLine(exception.ToString());
			return builder.ToString();
		}
	}
}
