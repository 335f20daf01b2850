/*
 * Declares building a PFR report circulation from pairs of document proxies plus file attachments.
 * It also covers assigning the circulation's subjects and removing it.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IPFRReportUtility
	{
		/// <summary>
		/// Each tuple pairs two document proxies. Both arguments and the result are marked
		/// not-null.
		/// </summary>
		[NotNull]
		IPFRReportDC Create([NotNull] IEnumerable<LandaNexTuple<IDocumentProxy, IDocumentProxy>> bunchesWithProtocols, [NotNull] IEnumerable<IFileDocumentProxy> attachments);

		/// <summary>
		/// useInnKppSearch is a caller-supplied flag that AssignSubjectsOrThrowExceptionFor does
		/// not take.
		/// </summary>
		void AssignSubjects([NotNull] IPFRReportDC dc, bool useInnKppSearch);

		void AssignSubjectsOrThrowExceptionFor([NotNull] IPFRReportDC dc);

		void Remove([NotNull] IPFRReportDC dc);
	}
}
