/*
 * Answers protocol questions for one FNS report circulation by querying its protocols afresh on
 * every call. It looks protocols up by id, finds the latest one, and derives the circulation
 * status from it. The static overload maps a protocol result to a status, and the instance version
 * reuses it.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
	public class ProtocolHelper
	{
		public ProtocolHelper([NotNull] IFnsReportDC dc)
		{
			if(dc == null) throw new ArgumentNullException("dc");

			this.dc = dc;
		}

		[NotNull]
		public IProtocol GetProtocolByID(Guid protocolID)
		{
			// Linear search; if ids repeat, the first matching protocol wins.
			IProtocol protocol = dc.GetProtocols().Find(protocol_ => protocol_.Id == protocolID);

			if(protocol == null)
				throw new DocumentNotFoundException(dc, typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.Protocol), protocolID);

			return protocol;
		}

		[CanBeNull]
		public IProtocol FindLastProtocol()
		{
			// A fold that keeps the later protocol. On equal CreateTime the current item replaces
			// the found one, so among ties the last in list order wins. Example: times 10:00,
			// 12:00 and 12:00 return the third. An empty list returns the null seed.
			IProtocol lastProtocol = dc.GetProtocols()
			                           .Aggregate<IProtocol, IProtocol>(null,
			                                                            (found, current) =>
			                                                            found != null && found.CreateTime > current.CreateTime
				                                                            ? found
				                                                            : current);
			return lastProtocol;
		}

		public Fns534ReportDCStatus GetStatusForProtocol()
		{
			IProtocol lastProtocol = FindLastProtocol();
			// With no protocol yet, a GPR notification document alone is enough for
			// NonFormalProtocol. Without either one, the status cannot be determined and the
			// method throws.
			if(lastProtocol == null && dc.FindDocument<FnsGprNotification>() != null)
				return Fns534ReportDCStatus.NonFormalProtocol;
			if(lastProtocol == null)
				throw new ApplicationException(UnableDetectStatusErrorMessage);

			return GetStatusForProtocol(lastProtocol.Status);
		}

		public static Fns534ReportDCStatus GetStatusForProtocol(ProtocolResult protocolResult)
		{
			switch(protocolResult)
			{
				case ProtocolResult.Positive:
					return Fns534ReportDCStatus.Processed;
				case ProtocolResult.PositiveWithWarnings:
					// PositiveWithWarnings maps to ProcessingFailed, not to Processed.
					return Fns534ReportDCStatus.ProcessingFailed;
				case ProtocolResult.Negative:
					return Fns534ReportDCStatus.AcceptanceFailed;
				case ProtocolResult.NonFormal:
					return Fns534ReportDCStatus.NonFormalProtocol;
				default:
					// Any other result value throws rather than falling back to a default status.
					throw new ApplicationException(UnableDetectStatusErrorMessage);
			}
		}

		[NotNull] private readonly IFnsReportDC dc;

		private const string UnableDetectStatusErrorMessage = "Невозможно определить статус протокола.";
	}
}
