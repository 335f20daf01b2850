/*
 * Writes the given content to error.txt in the given directory using Windows code page 1251; null
 * content writes an empty file.
 */
using System;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors
{
	public class ErrorWriter : IErrorWriter
	{
		public void WriteToFile(Directory errorFileDirectory, string content)
		{
			if (errorFileDirectory == null)
				throw new ArgumentNullException(nameof(errorFileDirectory));
			errorFileDirectory
				.GetFile(ErrorFileName)
				.WriteString(content ?? string.Empty, ErrorFileCodePage);
		}

		private const string ErrorFileName = "error.txt";
		private const int ErrorFileCodePage = 1251;
	}
}
