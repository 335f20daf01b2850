/*
 * Receive fetches a LandaNexDocument's content as non-null IDataWithSize. It mirrors
 * IDocumentContentReceiver.Receive but takes the narrower IPFRReportDC in place of IDC.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Pfr
{
    public interface IPfrBunchDocumentContentReceiver
    {
        [NotNull]
        IDataWithSize Receive([NotNull] IAccount account, [NotNull] IPFRReportDC dc, [NotNull] LandaNexDocument document);
    }
}
