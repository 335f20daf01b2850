/*
 * Takes the INN and KPP from the first bunch of a PFR report document circulation. Returns null
 * when that bunch's INN is blank, and passes KPP through as it is, even when empty.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public class PfrDCInnKppExtractor : IPfrDCInnKppExtractor
    {
        public InnKpp ExtractFrom([NotNull] IPFRReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            var bunchDocument = GetPfrBunchDocument(dc);
            if(string.IsNullOrWhiteSpace(bunchDocument.Inn))
                return null;
            return new InnKpp(bunchDocument.Inn, bunchDocument.Kpp);
        }

        /// <summary>
        /// Only the first bunch is consulted. No bunches throws ApplicationException, whereas a
        /// blank INN returns null.
        /// </summary>
        private static IPFRBunchDocument GetPfrBunchDocument([NotNull] IPFRReportDC dc)
        {
            var pfrBunches = dc.GetReports();
            if(pfrBunches.Length == 0)
                throw new ApplicationException("В ДО не найдено ни одной пачки");
            return pfrBunches[0];
        }
    }
}
