/*
 * Contract producing an array of CheckDocumentDTO from an ISfrReportDC. Both the argument and the
 * array are annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    public interface ISfrReportCheckDocumentsCreator
    {
        [NotNull]
        CheckDocumentDTO[] CreateCheckDocuments([NotNull] ISfrReportDC dc);
    }
}
