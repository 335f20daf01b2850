/*
 * Returns the organisation name of the first bunch in a PFR report document circulation, as stored
 * and possibly null. Throws ApplicationException when there are no bunches at all.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public class PfrDCOrgNameExtractor : IPfrDCOrgNameExtractor
    {
        public string ExtractFrom(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var bunchDocuments = dc.GetReports();
            if (bunchDocuments.Length == 0)
                throw new ApplicationException("В ДО не найдено ни одной пачки");
            return bunchDocuments[0].OrgName;
        }
    }
}
