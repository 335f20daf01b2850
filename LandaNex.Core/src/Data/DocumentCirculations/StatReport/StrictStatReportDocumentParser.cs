/*
 * Converts a stat report document into a LandaNexStatDocument through the formats getter, then
 * rejects results that lack key header values. DocumentFormatException and
 * StatReportDocumentParseException pass through unchanged. Any other failure, including a failed
 * cast, is wrapped in a DocumentFormatException with a fixed message.
 */
using System;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
	public class StrictStatReportDocumentParser : IStrictStatReportDocumentParser, IStatReportDocumentParser
	{
		private readonly IFormatsDocumentGetter formatsDocumentGetter;

		[ContainerConstructor]
		public StrictStatReportDocumentParser(IFormatsDocumentGetter formatsDocumentGetter)
		{
			this.formatsDocumentGetter = formatsDocumentGetter;
		}

		public LandaNexStatDocument Parse(IStatReportDocument statReportDocument)
		{
			LandaNexStatDocument statDocument;
			try
			{
				statDocument = (LandaNexStatDocument) formatsDocumentGetter.Get(statReportDocument, false);
			}
			catch (DocumentFormatException)
			{
				throw;
			}
			catch (StatReportDocumentParseException)
			{
				throw;
			}
			catch (Exception exception)
			{
				throw new DocumentFormatException("Файл не является документом ГКС или поврежден.", exception);
			}
			// Runs outside the try, so its exceptions reach the caller unwrapped. A zero Gfv, a
			// zero period code, a null period, or a period beginning at DateTime.MinValue each
			// raise their own exception, tested in that order.
			CheckDocument(statDocument);
			return statDocument;
		}

		private static void CheckDocument(LandaNexStatDocument statDocument)
		{
			if (statDocument.Gfv == 0)
				throw new StatReportUnknownGfvException();
			if (statDocument.PeriodCode == 0)
				throw new StatReportPeriodCodeException();
			if (statDocument.ReportingPeriod == null || statDocument.ReportingPeriod.Begin == DateTime.MinValue)
				throw new StatReportReportingPeriodException();
		}
	}
}
