/*
 * Declares two checks, one on the package size given by FnsDCCreationParams and one on a
 * ReportFilesGroup; both return void, so neither reports failure through a return value.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFnsReportConstraintsChecker
    {
        void CheckPackageSize([NotNull] FnsDCCreationParams fnsDCCreationParams);
        void CheckReportFilesGroupProblems(ReportFilesGroup filesGroup);
    }
}
