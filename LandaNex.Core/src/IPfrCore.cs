/*
 * A DC core for Pfr reports that builds a DC from document bunches plus file attachments,
 * reassigns its organization and removes it.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IPfrCore : IDCCore
    {
        [NotNull]
        IPFRReportDC CreateDCFromFiles
        (
            [NotNull] IEnumerable<IDocumentProxy> bunches,
            [NotNull] IEnumerable<IFileDocumentProxy> attachments
        );

        /// <summary>
        /// useInnKppSearch is a caller flag that selects the organization lookup mode.
        /// </summary>
        void ReassignDCOrganization([NotNull] IPFRReportDC dc, bool useInnKppSearch);

        void RemoveDC([NotNull] IPFRReportDC dc);
    }
}
