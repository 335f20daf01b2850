/*
 * Adds to the report-sender contract two entry points that run the sender on a given set of DC
 * IDs, one for checking and one for sending.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.ReportSenderServices
{
    // ReSharper disable TooManyMembersInInterface
    [ComVisible(false)]
    public interface IFnsReportSenderService : IReportSenderService
    // ReSharper restore TooManyMembersInInterface
    {
        void RunAndCheck([NotNull] IEnumerable<string> dcIDs);
        void RunAndSend([NotNull] IEnumerable<string> dcIDs);
    }
}
