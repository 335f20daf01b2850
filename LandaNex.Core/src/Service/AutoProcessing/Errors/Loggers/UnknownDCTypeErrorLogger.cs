/*
 * Records an error for a DC of any type by writing only the generated error text into
 * root/errors/<DC id>, without saving any documents. The three string and DC arguments are checked
 * for null, while the exception may be null, in which case only the operation line is written.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers
{
	public class UnknownDCTypeErrorLogger : IUnknownDCTypeErrorLogger
	{
		public UnknownDCTypeErrorLogger(
			[NotNull] IErrorDirectoryProvider errorDirectoryProvider,
			[NotNull] IErrorWriter errorWriter,
			[NotNull] IErrorTextGenerator errorTextGenerator)
		{
			this.errorDirectoryProvider = errorDirectoryProvider ?? throw new ArgumentNullException(nameof(errorDirectoryProvider));
			this.errorWriter = errorWriter ?? throw new ArgumentNullException(nameof(errorWriter));
			this.errorTextGenerator = errorTextGenerator ?? throw new ArgumentNullException(nameof(errorTextGenerator));
		}

		public void Log(string inboxDirectoryPath, IDC dc, string operationName, Exception exception)
		{
			if (inboxDirectoryPath == null)
				throw new ArgumentNullException(nameof(inboxDirectoryPath));
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));
			if (operationName == null)
				throw new ArgumentNullException(nameof(operationName));
			// The DC id is the folder name, so repeated errors for the same DC go to the same
			// folder and the same error.txt.
			var errorFilesDirectoryName = dc.Id.ToString();
			var errorFilesDirectory = errorDirectoryProvider.Get(inboxDirectoryPath, errorFilesDirectoryName);
			var errorText = errorTextGenerator.Generate(operationName, exception);
			errorWriter.WriteToFile(errorFilesDirectory, errorText);
		}

		private readonly IErrorDirectoryProvider errorDirectoryProvider;
		private readonly IErrorWriter errorWriter;
		private readonly IErrorTextGenerator errorTextGenerator;
	}
}
