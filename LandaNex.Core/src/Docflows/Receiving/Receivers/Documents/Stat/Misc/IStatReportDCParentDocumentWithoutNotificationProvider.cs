/*
 * Find searches an IStatReportDC for a parent document without notification that matches a
 * transaction type, and returns null when none is found.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Stat.Misc
{
    public interface IStatReportDCParentDocumentWithoutNotificationProvider
    {
        [CanBeNull]
        IDocument Find([NotNull] IStatReportDC dc, [NotNull] string transactionType);
    }
}
