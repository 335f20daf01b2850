/*
 * Converts a stat report document through the formats getter with no follow-up checks, so zero or
 * missing header values pass through, and any exception from the getter or the cast reaches the
 * caller as is.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
	public class TolerantStatReportDocumentParser : ITolerantStatReportDocumentParser, IStatReportDocumentParser
	{
		private readonly IFormatsDocumentGetter formatsDocumentGetter;

		public TolerantStatReportDocumentParser(IFormatsDocumentGetter formatsDocumentGetter)
		{
			this.formatsDocumentGetter = formatsDocumentGetter;
		}

		public LandaNexStatDocument Parse(IStatReportDocument statReportDocument)
		{
			return (LandaNexStatDocument) formatsDocumentGetter.Get(statReportDocument, false);
		}
	}
}
