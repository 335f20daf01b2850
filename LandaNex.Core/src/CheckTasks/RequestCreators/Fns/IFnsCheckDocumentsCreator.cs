/*
 * Contract producing an array of CheckDocumentDTO from an IFns534ReportDC. The array is annotated
 * not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public interface IFnsCheckDocumentsCreator
    {
        [NotNull]
        CheckDocumentDTO[] CreateFor([NotNull] IFns534ReportDC dc);
    }
}
