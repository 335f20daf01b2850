/*
 * Extends the generic check-result retriever for IFns534ReportDC with a LoadAndSave step driven by
 * a RequestFnsCheckResultJob.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public interface IFns534ReportCheckResultRetriever : IDCCheckResultRetriever<IFns534ReportDC>
    {
        void LoadAndSave([NotNull] IFns534ReportDC dc, [NotNull] RequestFnsCheckResultJob loadCheckResultJob);
    }
}
