using System;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete
{
    [Obsolete("try to use classes from AutoProcessing.Errors.Loggers")]
    internal class AutoLoadErrorLogger : ErrorLoggerBase
	{
		public AutoLoadErrorLogger(IFile file, IFile warrantFile)
		{
			this.file = file;
			this.warrantFile = warrantFile;
		}

		public override void SaveErrorInfo(string errorMessage)
		{
			// When the file is gone, nothing is written at all, not even the error text.
			if(!file.Exists)
				return;
			var errorFile = CreateErrorFile(file.Directory, file.Name, errorMessage);
			// Runs after CreateErrorFile, so the target folder already exists for the move.
			file.MoveTo(errorFile.Directory);
			if (warrantFile != null && warrantFile.Exists)
				warrantFile.MoveTo(errorFile.Directory);
		}

		private readonly IFile file;
		private readonly IFile warrantFile;
	}
}
