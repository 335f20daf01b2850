/*
 * Routes error logging by the DC's type. Fns534 report DCs go to the FNS logger, which also saves
 * the report and warrant; any other DC goes to the generic logger, which writes only the error
 * text. The three arguments are checked for null here, while a null exception is passed on
 * unchanged.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers
{
	public class ErrorLogger : IErrorLogger
	{
		public ErrorLogger(
			[NotNull] IFnsErrorLogger fnsErrorLogger,
			[NotNull] IUnknownDCTypeErrorLogger unknownDCTypeErrorLogger)
		{
			this.fnsErrorLogger = fnsErrorLogger ?? throw new ArgumentNullException(nameof(fnsErrorLogger));
			this.unknownDCTypeErrorLogger = unknownDCTypeErrorLogger ?? throw new ArgumentNullException(nameof(unknownDCTypeErrorLogger));
		}

		public void Log(string inboxDirectoryPath, IDC dc, string operationName, Exception exception)
		{
			if (inboxDirectoryPath == null)
				throw new ArgumentNullException(nameof(inboxDirectoryPath));
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));
			if (operationName == null)
				throw new ArgumentNullException(nameof(operationName));
			// The type test comes first, so a DC that implements IFns534ReportDC is never handled
			// by the generic logger.
			if (dc is IFns534ReportDC fnsReportDC)
				fnsErrorLogger.Log(inboxDirectoryPath, fnsReportDC, operationName, exception);
			else
				unknownDCTypeErrorLogger.Log(inboxDirectoryPath, dc, operationName, exception);
		}

		private readonly IFnsErrorLogger fnsErrorLogger;
		private readonly IUnknownDCTypeErrorLogger unknownDCTypeErrorLogger;
	}
}
