/*
 * Logs a failed operation on an FNS 534 report DC into its own error folder under the inbox. Log
 * gets root/errors/<name> from the directory provider, writes the generated error text there
 * through the error writer, and then copies the report and the warrant documents into the same
 * folder. The folder is named after the report's file name, or after the DC id when that name is
 * blank.
 */
using System;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers
{
	public class FnsErrorLogger : IFnsErrorLogger
	{
		public FnsErrorLogger(
			[NotNull] IErrorDirectoryProvider errorDirectoryProvider,
			[NotNull] IErrorWriter errorWriter,
			[NotNull] IErrorTextGenerator errorTextGenerator,
			[NotNull] Tool.IContentTypeConverter contentTypeConverter)
		{
			this.errorDirectoryProvider = errorDirectoryProvider ?? throw new ArgumentNullException(nameof(errorDirectoryProvider));
			this.errorWriter = errorWriter ?? throw new ArgumentNullException(nameof(errorWriter));
			this.errorTextGenerator = errorTextGenerator ?? throw new ArgumentNullException(nameof(errorTextGenerator));
			this.contentTypeConverter = contentTypeConverter ?? throw new ArgumentNullException(nameof(contentTypeConverter));
		}

		public void Log(string inboxDirectoryPath, IFns534ReportDC dc, string operationName, Exception exception)
		{
			if (inboxDirectoryPath == null)
				throw new ArgumentNullException(nameof(inboxDirectoryPath));
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));
			if (operationName == null)
				throw new ArgumentNullException(nameof(operationName));
			// The provider creates the directory, so the writer and the document saves can rely on
			// it existing.
			var errorFilesDirectory = errorDirectoryProvider.Get(inboxDirectoryPath, GetErrorFilesDirectoryName(dc));
			errorWriter.WriteToFile(errorFilesDirectory, errorTextGenerator.Generate(operationName, exception));
			// The error text is already written when the documents are saved, so a failure while
			// saving leaves error.txt in place and propagates out of Log. A null report or warrant
			// is skipped.
			TrySaveDocument(dc.Report, errorFilesDirectory);
			TrySaveDocument(dc.Warrant, errorFilesDirectory);
		}

		private string GetErrorFilesDirectoryName(IFns534ReportDC dc)
		{
			// A null report, a null name or a whitespace-only name such as "  " all fall back to
			// the DC id.
			var reportFilename = dc.Report?.FileName;
			if (!string.IsNullOrWhiteSpace(reportFilename))
				return reportFilename;
			return dc.Id.ToString();
		}

		private void TrySaveDocument(IDocument document, Directory errorFilesDirectory)
		{
			if (document == null)
				return;
			// A blank file name is replaced by UserType, a dot and the converter's extension; for
			// example UserType "Warrant" with a converter result of "xml" gives "Warrant.xml".
			var documentFilename = string.IsNullOrWhiteSpace(document.FileName) 
				? $"{document.UserType}.{contentTypeConverter.ToFileExtension(document.ContentType)}" 
				: document.FileName;
			SaveToFile(document, errorFilesDirectory, documentFilename);
		}

		/// <summary>
		/// Reads the document's full content as a stream and writes it to the named file, disposing
		/// the stream afterwards.
		/// </summary>
		private void SaveToFile(IDocument document, Directory directory, string filename)
		{
			using (var stream = document.GetDocumentContent().GetData().GetStream())
				stream.WriteToFile(directory.GetFile(filename));
		}

		private readonly IErrorDirectoryProvider errorDirectoryProvider;
		private readonly IErrorWriter errorWriter;
		private readonly IErrorTextGenerator errorTextGenerator;
		private readonly Tool.IContentTypeConverter contentTypeConverter;
	}
}
