/*
 * Chooses which document type confirms a circulation's date from its DC type, then asks the
 * circulation to find that document. FNS and FNS 534 submission circulations share one
 * confirmation type.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DCDateConfirmationDocumentFinder : IDCDateConfirmationDocumentFinder
    {
        public IDocument Find(IDC dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException("dc");
            }
            switch (dc.DCType)
            {
            case DCType.Fns:
            case DCType.Fns534Submission:
                return dc.FindDocument(typeof(DateConfirmationDocument));
            case DCType.Stat:
                return dc.FindDocument(typeof(StatReportDateConfirmationDocument));
            case DCType.Fss:
                return dc.FindDocument(typeof(FssReportConfirmationDocument));
            // Other circulation types have no date confirmation document, so this returns null
            // instead of throwing, unlike the null dc case.
            default:
                return null;
            }
        }
    }
}
