/*
 * Base class for the obsolete loggers. Subclasses implement SaveErrorInfo(string), and the
 * Exception overload formats a message and forwards it to them. CreateErrorFile builds
 * baseDirectory/errors/<name>, creates it, writes error.txt in code page 1251 and returns the
 * file, so subclasses can use its Directory for further files.
 */
using System;
using System.Text;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete
{
    [Obsolete("try to use classes from AutoProcessing.Errors.Loggers")]
    public abstract class ErrorLoggerBase : IErrorLogger
	{
		public abstract void SaveErrorInfo(string errorMessage);

		public void SaveErrorInfo(Exception exception)
		{
			SaveErrorInfo(GetErrorMessage(exception));
		}

		protected File CreateErrorFile(Directory baseDirectory, string directoryName, string errorMessage)
		{
			var directory = baseDirectory
				.GetDirectory(ErrorDirectoryName)
				.GetDirectory(directoryName);
			directory.Create();
			var file = directory.GetFile(ErrorFileName);
			file.WriteString(errorMessage ?? string.Empty, ErrorFileCodePage);
			return file;
		}

		/// <summary>
		/// A null exception yields an empty message, so the subclass writes an empty error file.
		/// Unlike ErrorTextGenerator, there is no operation line here, and lines end with "\n".
		/// </summary>
		private string GetErrorMessage(Exception exception)
		{
			if (exception == null)
				return string.Empty;
			var result = new StringBuilder();
			result.Append("Ошибка: " + exception.Message + "\n");
			if (exception is IExceptionWithComment)
				result.Append("Комментарий: " + ((IExceptionWithComment) exception).Comment + "\n");
			result.Append("\n" + string.Format("Техническая информация:\n{0}", exception));
			return result.ToString();
		}

		private const string ErrorDirectoryName = "errors";
		private const string ErrorFileName = "error.txt";
		private const int ErrorFileCodePage = 1251;
	}
}
