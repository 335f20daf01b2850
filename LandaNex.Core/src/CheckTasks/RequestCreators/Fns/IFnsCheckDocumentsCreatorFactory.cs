/*
 * Contract for building a non-null check-documents creator from a non-null FNS 534 report
 * circulation.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public interface IFnsCheckDocumentsCreatorFactory
    {
        [NotNull]
        IFnsCheckDocumentsCreator CreateFor([NotNull] IFns534ReportDC dc);
    }
}
