/*
 * Extension methods over a PFR report circulation that read its form naming through
 * PfrReportDCFormKindDetector and pick its attached documents by interface type through
 * GetDocuments. The bunch queries build on each other: IsEmpty counts GetBunches, the
 * type-filtered overload narrows GetBunches, and FindFirstBunch takes the first bunch that filter
 * returns.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public static class IPFRReportDCExtensions
	{
		[NotNull]
		public static string GetFormsShortName([NotNull] this IPFRReportDC dc)
		{
			return PfrReportDCFormKindDetector.GetFormsShortName(dc);
		}

		[NotNull]
		public static string GetFormName([NotNull] this IPFRReportDC dc)
		{
			return PfrReportDCFormKindDetector.GetFormName(dc);
		}

		[NotNull]
		public static IEnumerable<IPFRReportProtocolAppendixDocument> GetProtocolAppendixes([NotNull] this IPFRReportDC pfrReportDC)
		{
			return pfrReportDC.GetDocuments<IPFRReportProtocolAppendixDocument>();
		}

		[NotNull]
		public static IPFRReportProtocolDocument[] GetProtocols([NotNull] this IPFRReportDC pfrReportDC)
		{
			return pfrReportDC.GetDocuments<IPFRReportProtocolDocument>();
		}

		[NotNull]
		public static IPFRAttachmentDocument[] GetAttachments([NotNull] this IPFRReportDC pfrReportDC)
		{
			return pfrReportDC.GetDocuments<IPFRAttachmentDocument>();
		}

		[NotNull]
		public static IPFRBunchDocument[] GetBunches([NotNull] this IPFRReportDC pfrReportDC)
		{
			return pfrReportDC.GetDocuments<IPFRBunchDocument>();
		}

		public static bool IsEmpty([NotNull] this IPFRReportDC pfrReportDC)
		{
			// Only bunch documents count here, so a circulation that holds protocols or
			// attachments but no bunch is still empty.
			return pfrReportDC.GetBunches().Length == 0;
		}

		[CanBeNull]
		public static IPFRBunchDocument FindFirstBunch([NotNull] this IPFRReportDC pfrReportDC, params PfrBunchType[] pfrBunchTypes)
		{
			// Calling this with no types passes an empty array, so no bunch matches and the result
			// is null.
			return pfrReportDC.GetBunches(pfrBunchTypes).FirstOrDefault();
		}

		[NotNull]
		public static IEnumerable<IPFRBunchDocument> GetBunches([NotNull] this IPFRReportDC pfrReportDC, params PfrBunchType[] pfrBunchTypes)
		{
			// The Where is lazy, so the filter and the GetBunches call both run again on every
			// enumeration.
			return pfrReportDC
				.GetBunches()
				.Where(bunch => pfrBunchTypes.Contains(bunch.PfrBunchType));
		}
	}
}
