/*
 * Contract that may build one CheckDocumentDTO from an IFns534ReportDC. The result is CanBeNull,
 * so callers must handle a null return.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public interface IWarrantCheckDocumentCreator
    {
        [CanBeNull]
        CheckDocumentDTO CreateOrDefaultFor([NotNull] IFns534ReportDC dc);
    }
}
