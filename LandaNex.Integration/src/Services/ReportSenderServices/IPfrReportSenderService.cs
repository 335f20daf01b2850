/*
 * Adds one entry point that runs the report sender with Pfr bunch files and attachment files, both
 * given by file name.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices
{
    [ComVisible(false)]
    public interface IPfrReportSenderService : IReportSenderService
    {
        void RunAndAddPfrBunches([NotNull] IEnumerable<string> bunchesFilenames, [NotNull] IEnumerable<string> attachmentsFilenames);
    }
}
